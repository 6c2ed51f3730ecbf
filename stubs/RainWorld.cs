// Stand-in for Rain World: its menus, process manager, Remix options and the On.* hook assembly,
// only the members Grapejuice calls; the sound, music and process switch print a line instead of playing.
using UnityEngine;

/// <summary>
/// Gives Grapejuice's hooks minimal game objects to run against. Mods-init and the MainMenu and
/// IntroRoll constructors each pass their own body to an On.* Run method, which wraps that body in
/// every hook added to the event and then calls the result. A hook that never calls orig therefore
/// also skips the body. MachineConnector keeps each registered option interface and, at
/// registration, feeds the host's saved strings only to keys that Bind has already created; any
/// other key is ignored.
/// </summary>
public class RainWorld
{
    //The game's mods-init, its hooks run around an empty body
    public void OnModsInit() => On.RainWorld.Run(this, _ => { });
}

public class ProcessManager
{
    public enum ProcessID { MainMenu, IntroRoll }

    public MusicPlayer? musicPlayer = new();
    public Menu.Menu? currentMainLoop;

    public void RequestMainProcessSwitch(ProcessID ID)
    {
        Console.WriteLine($"Process switch: {ID}");
        currentMainLoop = ID == ProcessID.IntroRoll ? new Menu.IntroRoll(this) : new Menu.MainMenu(this, false);
    }
}

public class MusicPlayer
{
    public void FadeOutAllSongs(float fadeOutTime) => Console.WriteLine($"Music: fading out all songs over {fadeOutTime}s");
}

public enum SoundID { MENU_Switch_Page_Out }

public class SlugcatStats
{
    public record Name(string value);
}

namespace Menu
{
    public class Menu(ProcessManager manager)
    {
        public ProcessManager manager = manager;
        public List<Page> pages = [new Page()];
        public string CurrLang = "English";

        /// <summary>
        /// Returns the text unchanged whatever CurrLang is, whereas the game looks the text up in
        /// its translator.
        /// </summary>
        public string Translate(string text) => text;
        public void PlaySound(SoundID soundID) => Console.WriteLine($"Sound: {soundID}");
    }

    public class Page
    {
        public List<object> subObjects = [];
    }

    public class MenuScene;

    public class SimpleButton(Menu menu, Page owner, string displayText, string singalText, Vector2 pos, Vector2 size)
    {
        public string displayText = displayText;
        public string signalText = singalText;
    }

    public class MenuIllustration(Menu menu, Page owner, string folderName, string fileName, Vector2 pos, bool crispPixels, bool anchorCenter)
    {
        public string fileName = fileName;
    }

    public class MainMenu : Menu
    {
        public List<(SimpleButton button, Action callback)> mainMenuButtons = [];

        public MainMenu(ProcessManager manager, bool showRegionSpecificBkg) : base(manager)
        {
            On.Menu.MainMenu.Run(this, manager, showRegionSpecificBkg, (_, _, _) => { });
        }

        public static float GetButtonWidth(string lang) => 110f;

        public void AddMainMenuButton(SimpleButton button, Action callback, int indexFromBottomOfList)
        {
            mainMenuButtons.Insert(mainMenuButtons.Count - indexFromBottomOfList, (button, callback));
        }
    }

    public class IntroRoll : Menu
    {
        public MenuIllustration[] illustrations = new MenuIllustration[3];

        public IntroRoll(ProcessManager manager) : base(manager)
        {
            On.Menu.IntroRoll.Run(this, manager, (self, _) =>
            {
                for (int i = 0; i < 3; i++)
                {
                    self.illustrations[i] = new MenuIllustration(self, self.pages[0], "", "Intro_Roll_" + "ABC"[i], new Vector2(0f, 0f), true, false);
                    self.pages[0].subObjects.Add(self.illustrations[i]);
                }
            });
        }
    }
}

namespace Menu.Remix
{
    public static class MachineConnector
    {
        public static readonly Dictionary<string, MixedUI.OptionInterface> registeredOIs = new();
        //Option values saved for each mod, key to value, set by the host
        public static readonly Dictionary<string, Dictionary<string, string>> savedOptions = new();

        public static void SetRegisteredOI(string modID, MixedUI.OptionInterface oi)
        {
            registeredOIs[modID] = oi;
            if (savedOptions.TryGetValue(modID, out var saved))
            {
                foreach (var (key, value) in saved)
                {
                    oi.config.Load(key, value);
                }
            }
        }
    }
}

namespace Menu.Remix.MixedUI
{
    public class OptionInterface
    {
        public OptionConfig config = new();
        public OpTab[] Tabs = [];

        public virtual void Initialize() { }
        public static string Translate(string text) => text;
    }

    public class OptionConfig
    {
        private readonly Dictionary<string, Action<string>> loaders = new();

        public Configurable<T> Bind<T>(string key, T defaultValue)
        {
            var configurable = new Configurable<T>(defaultValue);
            loaders[key] = value => configurable.Value = (T)Convert.ChangeType(value, typeof(T));
            return configurable;
        }

        public void Load(string key, string value)
        {
            if (loaders.TryGetValue(key, out var load)) { load(value); }
        }
    }

    public class Configurable<T>(T value)
    {
        public T Value = value;
    }

    public class OpTab(OptionInterface owner, string name)
    {
        public List<UIelement> items = [];

        public void AddItems(params UIelement[] elements) => items.AddRange(elements);
    }

    public class UIelement
    {
        public string description = "";
        public object? bumpBehav;
    }

    public class OpCheckBox(Configurable<bool> config, Vector2 pos) : UIelement
    {
        public string value = config.Value ? "true" : "false";
        public bool greyedOut;
    }

    public class OpLabel(float posX, float posY, string text) : UIelement
    {
        public string text = text;
    }
}

namespace On
{
    internal static class Hooks
    {
        //Wraps the original body in each added hook, the last added outermost, as the hook assembly does
        internal static T Chain<H, T>(H? hooks, T orig, Func<H, T, T> wrap) where H : Delegate
        {
            foreach (H hook in hooks?.GetInvocationList() ?? [])
            {
                orig = wrap(hook, orig);
            }
            return orig;
        }
    }

    public static class RainWorld
    {
        public delegate void orig_OnModsInit(global::RainWorld self);
        public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
        public static event hook_OnModsInit? OnModsInit;

        internal static void Run(global::RainWorld self, orig_OnModsInit body)
        {
            Hooks.Chain(OnModsInit, body, (hook, orig) => s => hook(orig, s))(self);
        }
    }
}

namespace On.Menu
{
    public static class MainMenu
    {
        public delegate void orig_ctor(global::Menu.MainMenu self, ProcessManager manager, bool showRegionSpecificBkg);
        public delegate void hook_ctor(orig_ctor orig, global::Menu.MainMenu self, ProcessManager manager, bool showRegionSpecificBkg);
        public static event hook_ctor? ctor;

        internal static void Run(global::Menu.MainMenu self, ProcessManager manager, bool showRegionSpecificBkg, orig_ctor body)
        {
            Hooks.Chain(ctor, body, (hook, orig) => (s, m, b) => hook(orig, s, m, b))(self, manager, showRegionSpecificBkg);
        }
    }

    public static class IntroRoll
    {
        public delegate void orig_ctor(global::Menu.IntroRoll self, ProcessManager manager);
        public delegate void hook_ctor(orig_ctor orig, global::Menu.IntroRoll self, ProcessManager manager);
        public static event hook_ctor? ctor;

        internal static void Run(global::Menu.IntroRoll self, ProcessManager manager, orig_ctor body)
        {
            Hooks.Chain(ctor, body, (hook, orig) => (s, m) => hook(orig, s, m))(self, manager);
        }
    }
}
