/*
 * Each method starts one kind of call through the Execution helpers, drives its streams, hands the
 * ended call to FuncTestChecks.check and packs the result record. Streamed responses are collected
 * into a List of the method's response type. check validates that list as the response stream and
 * compares it against the expected response. Each streaming path disposes the call object in a
 * finally block, after headers, status and trailers have been read from it.
 */
using System.Collections;
using Grpc.Core;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc.Execution;

namespace Talvono.Grpc.FuncTest;

/// <summary>
/// Runs a functional test: calls its method with methodParams (ServiceClient.findMethods' overload),
/// writes the requests of a request stream, reads the responses of a response stream to its end,
/// then checks the rules and compares the responses. A call that fails (RpcException, the call's
/// token cancelled) is a result with its Error.
/// </summary>
public static class FuncTestRun
{
    public static async Task<FuncTestResultUnary> unary(FuncTestDataParams test, object[] methodParams, ClientConfig config)
    {
        var call = await UnaryResponse.call(config, test.Method, methodParams);
        // UnaryResponse.call has already caught any RpcException, so a failed call arrives here
        // with its Error and no response.
        var (status, results, diff) = FuncTestChecks.check(test, call, call.Response, null);
        return new FuncTestResultUnary(test, status, results, diff, call);
    }

    public static async Task<FuncTestResultServerStreaming> serverStreaming(FuncTestDataParams test, object[] methodParams,
        ClientConfig config)
    {
        var call = ServerStreamingResponse.call(config, test.Method, methodParams);
        var responses = ResponseList(test);
        try
        {
            // The stream is read to its end first, because status and trailers are taken from the
            // call only after that.
            await ReadAll(call.CallInfo, call.CallResult, responses);
            call = await ServerStreamingResponse.getResponseHeader(call);
        }
        catch (RpcException e)
        {
            // Headers are still read for a failed call, so the result carries them along with the
            // Error.
            call = await CallObject.withHeaders(CallObject.withError(call, e), call.CallResult);
        }
        finally
        {
            ((IDisposable)call.CallResult).Dispose();
        }

        // No single response is passed, so check validates and compares the collected list
        // instead.
        var (status, results, diff) = FuncTestChecks.check(test, call, null, responses);
        return new FuncTestResultServerStreaming(test, status, results, diff, call, responses);
    }

    public static async Task<FuncTestResultClientStreaming> clientStreaming(FuncTestDataParams test, object[] methodParams,
        IEnumerable requestStream, ClientConfig config)
    {
        var call = ClientStreamingResponse.call(config, test.Method, methodParams);
        try
        {
            // A write to a call that has already failed throws. The remaining requests are skipped
            // and control lands in the catch below.
            foreach (var request in requestStream) await ClientStreamingResponse.write(call, request);
            // completeWrite catches an RpcException from the response itself, so this path can
            // still return a call with an Error.
            call = await ClientStreamingResponse.getResponseHeader(await ClientStreamingResponse.completeWrite(call));
        }
        catch (RpcException e)
        {
            call = await CallObject.withHeaders(CallObject.withError(call, e), call.CallResult);
        }
        finally
        {
            ((IDisposable)call.CallResult).Dispose();
        }

        var (status, results, diff) = FuncTestChecks.check(test, call, call.Response, null);
        return new FuncTestResultClientStreaming(test, status, results, diff, call);
    }

    public static async Task<FuncTestResultDuplexStreaming> duplexStreaming(FuncTestDataParams test, object[] methodParams,
        IEnumerable requestStream, ClientConfig config)
    {
        var call = DuplexStreamingResponse.call(config, test.Method, methodParams);
        var responses = ResponseList(test);
        // Reading starts before any write and runs alongside the writes, so responses sent while
        // requests are still being written are collected as they arrive.
        var reading = ReadAll(call.CallInfo, call.CallResult, responses);
        try
        {
            try
            {
                foreach (var request in requestStream) await DuplexStreamingResponse.write(call, request);
                await DuplexStreamingResponse.completeWrite(call);
            }
            catch (RpcException)
            {
                // The call has ended: reading its responses ends with the same error.
            }

            // Awaiting the read rethrows the call's RpcException, if any, into the outer catch.
            await reading;
            call = await DuplexStreamingResponse.getResponseHeader(call);
        }
        catch (RpcException e)
        {
            call = await CallObject.withHeaders(CallObject.withError(call, e), call.CallResult);
        }
        finally
        {
            ((IDisposable)call.CallResult).Dispose();
        }

        var (status, results, diff) = FuncTestChecks.check(test, call, null, responses);
        return new FuncTestResultDuplexStreaming(test, status, results, diff, call, responses);
    }

    /// <summary>
    /// Activator builds a List of the method's response type, the same shape FuncTestJsonReader
    /// gives an expected response read from a JSON array.
    /// </summary>
    private static IList ResponseList(FuncTestDataParams test) =>
        (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(GrpcMethod.responseType(test.Method)))!;

    /// <summary>
    /// No token of its own is passed, so reading stops only when MoveNext gives false or the call
    /// throws.
    /// </summary>
    private static async Task ReadAll(CallInfo info, object call, IList into)
    {
        while (await info.MoveNext(call, CancellationToken.None)) into.Add(info.GetCurrent(call));
    }
}
