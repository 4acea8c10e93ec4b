using Microsoft.FSharp.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Talvono.Core;

public static class Instance
{
    /// <summary>
    /// Reads the value at a JSON path such as "$.Details.Name". A missing path or bad JSON is an Error.
    /// </summary>
    public static FSharpResult<T, Exception> jsonSelectObject<T>(string jsonPath, string json)
    {
        try
        {
            // Dates stay as written instead of being parsed.
            using var reader = new JsonTextReader(new StringReader(json))
            {
                DateParseHandling = DateParseHandling.None
            };
            var token = JToken.ReadFrom(reader).SelectToken(jsonPath);
            return token == null
                ? FSharpResult<T, Exception>.NewError(new KeyNotFoundException($"Nothing found at {jsonPath}"))
                : FSharpResult<T, Exception>.NewOk(token.ToObject<T>()!);
        }
        catch (Exception e)
        {
            return FSharpResult<T, Exception>.NewError(e);
        }
    }
}
