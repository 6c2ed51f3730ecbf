// Plays the host's part on the stand-ins in stubs/: BepInEx loads the mod, other mods call it,
// Rain World runs mods-init, Remix opens the mod's options, and the main menu's RETURN TO INTRO is pressed.
using System.Reflection;
using BepInEx;
using Grapejuice;
using Menu;
using Menu.Remix;
using Menu.Remix.MixedUI;
using SlugBase;

// Turns each argument into one piece of a scenario, then drives the Grapejuice plug-in through the
// host's start-up in order. It prints the options tab, the main menu buttons and the intro picture
// the run ends on. Saved options are stored before the plug-in is created, and modder calls run
// only after OnEnable.
var saved = MachineConnector.savedOptions["wren.grapejuice"] = new();
var modCalls = new List<string>();
foreach (string arg in args)
{
    string[] parts = arg.Split('=');
    // A leading + or - marks a modder call, kept until the plug-in is enabled. A bare id such as
    // Monk registers a character with no features, while Gourmet=true gives it
    // grapejuice/has_introroll set to true.
    if (arg[0] is '+' or '-') { modCalls.Add(arg); }
    else if (parts[0] is "moddedintroonly" or "grapejuicelogoallowed") { saved[parts[0]] = parts[1]; }
    else { SlugBaseCharacter.Register(parts[0], parts.Length > 1 ? $"{{\"grapejuice/has_introroll\": {parts[1]}}}" : "{}"); }
}

var type = typeof(Grape).Assembly.GetTypes().Single(t => t.GetCustomAttribute<BepInPlugin>() != null);
type.GetMethod("OnEnable")!.Invoke(Activator.CreateInstance(type), null);
foreach (string call in modCalls)
{
    if (call[0] == '+') { Features.AddIntroRollName(call[1..]); }
    else { Grape.RemoveIntroRollName(call[1..]); }
}
new RainWorld().OnModsInit();

var options = MachineConnector.registeredOIs["wren.grapejuice"];
options.Initialize();
Console.WriteLine("Options tab:");
foreach (var item in options.Tabs[0].items)
{
    Console.WriteLine(item switch
    {
        OpLabel label => $"  label \"{label.text}\": {label.description}",
        OpCheckBox box => $"  checkbox {box.value}{(box.greyedOut ? ", greyed out" : "")}",
        _ => $"  {item}"
    });
}

var manager = new ProcessManager();
manager.RequestMainProcessSwitch(ProcessManager.ProcessID.MainMenu);
var mainMenu = (MainMenu)manager.currentMainLoop!;
foreach (var (button, _) in mainMenu.mainMenuButtons)
{
    Console.WriteLine($"Main menu button: {button.displayText} ({button.signalText})");
}
mainMenu.mainMenuButtons.Single(b => b.button.signalText == "RETRNINTRO").callback();
// The RETURN TO INTRO callback replaces currentMainLoop with an IntroRoll. Its third picture,
// named Intro_Roll_C_ plus the chosen roll, shows which intro was picked.
Console.WriteLine("Intro roll shows: " + ((IntroRoll)manager.currentMainLoop!).illustrations[2].fileName);
