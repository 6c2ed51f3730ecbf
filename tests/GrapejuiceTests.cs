/*
 * xUnit tests that run Grapejuice against the stubs. The static constructor starts the plug-in
 * once per test process. It calls OnEnable twice and mods-init twice, so the tests can check that
 * hooks and options are added only once. The instance constructor runs before each test and resets
 * the shared static state: the manually added names, the SlugBase registry and the modded-only
 * option. Without that reset, names and characters from one test would leak into the intros the
 * next test sees.
 */
using System.Reflection;
using BepInEx;
using Grapejuice;
using Menu;
using Menu.Remix;
using Menu.Remix.MixedUI;
using SlugBase;
using Xunit;

public class GrapejuiceTests
{
    static readonly bool GrapeAfterStartUp;

    //As the host joins the mod, once a process: BepInEx enables the plug-in, the game runs mods-init
    static GrapejuiceTests()
    {
        // The logo option is saved as false, so the later assert that GrapejuiceLogo is true shows
        // the value is forced when there are no custom intros.
        MachineConnector.savedOptions["wren.grapejuice"] = new() { ["grapejuicelogoallowed"] = "false" };
        var type = typeof(Grape).Assembly.GetTypes().Single(t => t.GetCustomAttribute<BepInPlugin>() != null);
        var plugin = Activator.CreateInstance(type);
        type.GetMethod("OnEnable")!.Invoke(plugin, null);
        type.GetMethod("OnEnable")!.Invoke(plugin, null);
        new RainWorld().OnModsInit();
        new RainWorld().OnModsInit();
        // This is read before any instance constructor clears the list, so it records only whether
        // start-up itself added "grape".
        GrapeAfterStartUp = Grape.ManualAddedScreen.Contains("grape");
    }

    public GrapejuiceTests()
    {
        Grape.ManualAddedScreen.Clear();
        SlugBaseCharacter.Registry.Clear();
        GJOptions.ModdedOnly.Value = false;
    }

    [Fact]
    public void StartUpRegistersOptionsAndEachMenuHookOnce()
    {
        Assert.IsType<GJOptions>(MachineConnector.registeredOIs["wren.grapejuice"]);
        Assert.False(GrapeAfterStartUp);
        // Two mods-init runs still leave exactly one added button, so the constructor hook was
        // registered once.
        Assert.Single(new MainMenu(new ProcessManager(), false).mainMenuButtons);
        // The stub body adds three illustrations; a count of 4 means the hook added exactly one
        // more sub-object.
        Assert.Equal(4, new IntroRoll(new ProcessManager()).pages[0].subObjects.Count);
    }

    [Fact]
    public void IntroRollPicksAmongGameModdedAndSlugBaseIntros()
    {
        Features.AddIntroRollName("MyCat");
        SlugBaseCharacter.Register("Gourmet", """{"grapejuice/has_introroll": true}""");
        SlugBaseCharacter.Register("Pearlcat", """{"grapejuice/has_introroll": false}""");
        SlugBaseCharacter.Register("Monk", "{}");

        // Names come back lowercased: MyCat becomes mycat and Gourmet becomes gourmet. Pearlcat,
        // whose feature is false, and Monk, which has no feature, never appear.
        Assert.Equal(["artificer", "gourmand", "gourmet", "mycat", "rivulet", "saint", "spear"], Rolls());
        GJOptions.ModdedOnly.Value = true;
        Assert.Equal(["gourmet", "mycat"], Rolls());
        Grape.ManualAddedScreen.Clear();
        SlugBaseCharacter.Registry.Clear();
        // With modded-only set and no modded names left, the only roll is the fallback "grape".
        Assert.Equal(["grape"], Rolls());
    }

    static SortedSet<string> Rolls()
    {
        var rolls = new SortedSet<string>();
        // With seven candidates, each one is missed in all 300 draws with chance (6/7)^300, about
        // 1e-20, so a missing name means it is never picked.
        for (int i = 0; i < 300; i++)
        {
            var intro = new IntroRoll(new ProcessManager());
            Assert.Equal("Intro_Roll_C_" + Grape.chosenRoll, intro.illustrations[2].fileName);
            rolls.Add(Grape.chosenRoll);
        }
        return rolls;
    }

    [Fact]
    public void OptionsTabForcesLogoOnlyWithoutCustomIntros()
    {
        // Pearlcat's feature is false, so no custom intro exists yet.
        SlugBaseCharacter.Register("Pearlcat", """{"grapejuice/has_introroll": false}""");
        var items = OpenOptions();
        Assert.Collection(items, i => Assert.IsType<OpCheckBox>(i), i => Assert.Equal("Modded intro's only", ((OpLabel)i).text),
            i => Assert.IsType<OpCheckBox>(i), i => Assert.Equal("Allow Grapejuice Logo", ((OpLabel)i).text));
        var logo = (OpCheckBox)items[2];
        Assert.True(logo.greyedOut);
        Assert.Equal("true", logo.value);
        Assert.True(GJOptions.GrapejuiceLogo.Value);
        Assert.StartsWith("There's no custom Intros", items[3].description);

        // One character with has_introroll true is enough to make the logo checkbox editable
        // again.
        SlugBaseCharacter.Register("Gourmet", """{"grapejuice/has_introroll": true}""");
        items = OpenOptions();
        Assert.False(((OpCheckBox)items[2]).greyedOut);
        Assert.StartsWith("Toggle if you want the grapejuice logo", items[3].description);
    }

    static List<UIelement> OpenOptions()
    {
        var options = MachineConnector.registeredOIs["wren.grapejuice"];
        options.Initialize();
        return options.Tabs[0].items;
    }

    [Fact]
    public void ReturnToIntroSwitchesToANewIntroRoll()
    {
        var manager = new ProcessManager();
        manager.RequestMainProcessSwitch(ProcessManager.ProcessID.MainMenu);
        var menu = (MainMenu)manager.currentMainLoop!;
        menu.mainMenuButtons.Single(b => b.button.signalText == "RETRNINTRO").callback();
        Assert.IsType<IntroRoll>(manager.currentMainLoop);
    }

    [Fact]
    public void ModdersCallsKeepEachNameOnce()
    {
        Features.AddIntroRollName("mycat");
        // The same name added through both entry points is kept once, and removing an absent name
        // changes nothing.
        Grape.AddIntroRollName("mycat");
        Grape.RemoveIntroRollName("absent");
        Assert.Equal(["mycat"], Grape.ManualAddedScreen);
        Features.RemoveIntroRollName("mycat");
        Assert.Empty(Grape.ManualAddedScreen);
    }
}
