namespace RaltaDor.IceNet.Core.Runtime.Extensibility;

/// <summary>
/// Same shape as ICustomObjectEventImpl&lt;T&gt;, but it does not derive from IObjectEventImpl.
/// </summary>
public interface IExtensibilityEvent<TArgs>
{
    void Execute(TArgs args);
}
