// Test support for the plug-in stand-ins: forgets their static state, as a fresh start of the app would.
public static class Plugins
{
    // Clears ads, sign-in, achievements, scores, store and event handlers, and the language table.
    public static void Reset()
    {
        AdMob.ResetState();
        PlayGameServices.ResetState();
        GPGManager.ResetState();
        GoogleIABManager.ResetState();
        Localization.ResetState();
    }
}
