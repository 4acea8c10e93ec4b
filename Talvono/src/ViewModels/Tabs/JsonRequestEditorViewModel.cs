using System.Reflection;
using Newtonsoft.Json.Linq;
using Talvono.ViewModels.Types;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// The request as JSON: an object with one property per parameter (the request message as
/// protobuf JSON, headers as an object, the deadline as text or null, cancellationToken true when
/// the call gets a token).
/// </summary>
public sealed class JsonRequestEditorViewModel : RequestEditorViewModelBase
{
    private string _json = "";

    public JsonRequestEditorViewModel(MethodInfo method) : base(method)
    {
        Init();
    }

    public string Json
    {
        get => _json;
        set => RaiseAndSetIfChanged(ref _json, value);
    }

    public override void Show(object?[] parameters)
    {
        var tree = NodeFactory.ForMethod(Method, parameters);
        var values = (object?[])tree.GetValue()!;
        var json = new JObject();
        foreach (var (parameter, i) in Method.GetParameters().Select((p, i) => (p, i)))
        {
            json[parameter.Name!] = parameter.ParameterType == typeof(CancellationToken)
                ? tree.Nodes.OfType<CancellationTokenNode>().Any(n => n.HasToken)
                : ValueJson.ToToken(values[i], parameter.ParameterType);
        }

        Json = ValueJson.Write(json);
    }

    protected override (object?[] values, bool withToken) ReadParameters()
    {
        var json = ValueJson.Read(Json) as JObject ?? throw new FormatException("The request is no JSON object");
        var parameters = Method.GetParameters();
        var withToken = false;
        var values = new object?[parameters.Length];
        for (var i = 0; i < parameters.Length; i++)
        {
            var token = json[parameters[i].Name!];
            if (parameters[i].ParameterType == typeof(CancellationToken))
                withToken = token?.Type != JTokenType.Boolean || (bool)token;
            else
                values[i] = ValueJson.FromToken(token, parameters[i].ParameterType);
        }

        // Missing values get their defaults, as the tree gives them.
        return ((object?[])NodeFactory.ForMethod(Method, values).GetValue()!, withToken);
    }
}
