namespace Microsoft.DVP.Configuration.Applications
{
    /// <summary>
    /// Kinds of application.  The exclusion rules' element names are built from these names.
    /// </summary>
    public enum ApplicationType
    {
        Win32NonPersistedApp,
        UWPApp,
        ContentFile,
        ShellLink,
        WebLink,
        UnknownLink
    }
}
