/// <summary>
/// Two thin front ends over SIResource that expose its request and release operations as interface
/// methods. The first accepts IT_ request types and the second accepts ITS_ types. Both pass the
/// bundle name and callback through unchanged.
/// </summary>
public class SIResourceInterface : SIResource
{
    public SIResourceInterface(StageBase _region) : base(_region) { }

    [InterfaceMethod]
    protected void RequestResourceBundle(IT_Resource_RequestResourceBundle _interface)
    {
        RequestResourceBundle(_interface.bundleName, _interface.onLoaded);
    }

    [InterfaceMethod]
    protected void ReleaseResource(IT_Resource_ReleaseResource _interface)
    {
        ReleaseResource(_interface.bundleName);
    }
}

/// <summary>
/// ServiceResource creates this variant for static stages.
/// </summary>
public class SIResourceStaticInterface : SIResource
{
    public SIResourceStaticInterface(StageBase _region) : base(_region) { }

    [InterfaceMethod]
    protected void RequestResourceBundle(ITS_Resource_RequestResourceBundle _interface)
    {
        RequestResourceBundle(_interface.bundleName, _interface.onLoaded);
    }

    [InterfaceMethod]
    protected void ReleaseResource(ITS_Resource_ReleaseResource _interface)
    {
        ReleaseResource(_interface.bundleName);
    }
}
