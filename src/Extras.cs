/*
 * Builds a mods-init hook that calls the game's original first, then the given loader once per
 * process; later calls skip it and errors are only logged.
 */
global using System;
global using Debug = UnityEngine.Debug;

internal static class Extras
{
    private static bool _initialized;

    public static On.RainWorld.hook_OnModsInit WrapInit(Action<RainWorld> loadResources)
    {
        return (orig, self) =>
        {
            orig(self);
            try
            {
                if (!_initialized)
                {
                    _initialized = true;
                    loadResources(self);
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        };
    }
}
