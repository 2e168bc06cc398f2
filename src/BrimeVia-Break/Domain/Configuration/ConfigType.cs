namespace BrimeVia_Tools.BrimeVia_Break.Domain.Configuration
{
    /// <summary>
    /// The key under which each setting is stored.
    /// </summary>
    public enum ConfigType
    {
        Microbreak,
        Macrobreak,
        EnablePopup,
        ActivationCode,
        MouseButtonActions
    }
}
