/*
 * Picks a random intro-roll image each time the intro roll is built, drawing from vanilla names,
 * names registered through Grape, and SlugBase characters whose grapejuice/has_introroll feature
 * is true. OnEnable registers the "grape" name and defers the rest to a one-time mods-init
 * callback, which registers the options, drops "grape" if the logo option is off, and installs
 * both hooks. The main-menu hook adds a button back to the intro roll, so the pick runs again.
 */
using BepInEx;
using BepInEx.Logging;
using Menu;
using Menu.Remix;
using Menu.Remix.MixedUI;
using SlugBase;
using SlugBase.Features;
using System;
using System.Collections.Generic;
using UnityEngine;
using static Menu.MenuScene;

namespace Grapejuice;



//use plugin info
[BepInPlugin(MOD_ID, "Grape juice", "0.6.0")]
class Plugin : BaseUnityPlugin
{
    private const string MOD_ID = "wren.grapejuice";

    //Features
    public static readonly PlayerFeature<bool> HasIntroRoll = FeatureTypes.PlayerBool("grapejuice/has_introroll");
    internal static ManualLogSource? Log;

    public void OnEnable()
    {
        // Added before mods init so the pool still holds the logo entry even if LoadResources
        // never runs or fails.
        Grape.AddIntroRollName("grape"); //In case of disasters where resources don't get loaded.
        On.RainWorld.OnModsInit += Extras.WrapInit(LoadResources);
        Log = base.Logger; //uses bep's logging for you, so logging will involve ($"prefix: {variable}")
              
        

    }
    private void LoadResources(RainWorld rainWorld)
    {
        try
        {

            // Must run before reading GrapejuiceLogo: the GJOptions constructor is what binds the
            // static Configurables, which are null until then.
            MachineConnector.SetRegisteredOI(MOD_ID, new GJOptions()); //Adds options to options menu
            if(GJOptions.GrapejuiceLogo.Value == false) {Grape.RemoveIntroRollName("grape"); }

            On.Menu.IntroRoll.ctor += IntroRollImageHook;
            On.Menu.MainMenu.ctor += MainMenu_ctor;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
        }
    }

    private void MainMenu_ctor(On.Menu.MainMenu.orig_ctor orig, MainMenu self, ProcessManager manager, bool showRegionSpecificBkg)
    {
        orig.Invoke(self, manager, showRegionSpecificBkg);

        var buttonWidth = MainMenu.GetButtonWidth(self.CurrLang);
        Vector2 pos = new Vector2(683f - buttonWidth / 2f, 0f);
        Vector2 size = new Vector2(buttonWidth, 30f);
        SimpleButton introRollButton = new SimpleButton(self, self.pages[0], self.Translate("RETURN TO INTRO"), "RETRNINTRO", pos, size * new Vector2(1.2f, 1f));

        self.AddMainMenuButton(introRollButton, () =>
        {

            if (self.manager.musicPlayer != null)
            {
                self.manager.musicPlayer.FadeOutAllSongs(5f);
            }
            self.manager.RequestMainProcessSwitch(ProcessManager.ProcessID.IntroRoll);
            self.PlaySound(SoundID.MENU_Switch_Page_Out);

        }, 0);
    }



    private void IntroRollImageHook(On.Menu.IntroRoll.orig_ctor orig, IntroRoll self, ProcessManager manager)
    {

        // Vanilla names form the base pool; ModdedOnly empties it so only registered and SlugBase
        // names remain.
        string[] allpossibletypes = { "gourmand", "rivulet", "spear", "artificer", "saint" }; //I WILL LET MODDERS USE THE PREDETERMINED TYPES

        if (GJOptions.ModdedOnly.Value)
        {
            allpossibletypes = new string[] { };
        }

        if(Grape.ManualAddedScreen is not null){
            if(Grape.ManualAddedScreen.Count > 0)
            {
                foreach (string? s in Grape.ManualAddedScreen){
                    if(s == null){ continue;}
                    else{
                        Debug.Log("[Grapejuice] Adding Maunal Screen (" + s.ToLower() + ")");
                        // Grows the array by one per name; names are lowercased here, so
                        // registration casing does not change the image name.
                        Array.Resize(ref allpossibletypes, allpossibletypes.Length + 1);
                        allpossibletypes[allpossibletypes.Length - 1] = s.ToLower();

                    }

                }

            }

        }
        Debug.Log("[Grapejuice] Finished with the Manual screens");

        int slugBaseIntros = 0;

        if (SlugBaseCharacter.Registry is not null)
        {
            if (SlugBaseCharacter.Registry.Keys is not null)
            {
                foreach (SlugcatStats.Name sn in SlugBaseCharacter.Registry.Keys)
                {
                    if (sn == null) { continue; }
                    if (SlugBaseCharacter.TryGet(sn, out SlugBaseCharacter sb))
                    {
                        if (sb != null)
                        {
                            // Characters without the feature, or with it set false, are skipped;
                            // each enabled one adds its lowercased internal name, not its display
                            // name.
                            if (sb.Features.TryGet(Plugin.HasIntroRoll, out var enableintro))
                            {
                                if (enableintro) //If this is false any results wont really matter.
                                {
                                    ++slugBaseIntros;
                                    Array.Resize(ref allpossibletypes, allpossibletypes.Length + 1);
                                    allpossibletypes[allpossibletypes.Length - 1] = sb.Name.value.ToLower();

                                    Logger.LogInfo($"Logged Character ({sb.DisplayName}) into possible intro images!");
                                    Debug.Log($"[Grapejuice]: Logged Character ({sb.DisplayName}) into possible intro images!");


                                }
                            }
                        }

                    }

                }

            }

        }
        
        Logger.LogInfo($"Logged {slugBaseIntros} SlugBasers!");
        Debug.Log($"[Grapejuice]: Logged {slugBaseIntros} SlugBasers!");

        // Falls back to the logo when ModdedOnly is on and nothing else was added, so the random
        // pick never gets an empty range.
        if (allpossibletypes.Length == 0) { allpossibletypes = new string[] { "grape" }; } //No intros left, so the logo shows, as in the options.

        // Integer Range excludes the upper bound: for the pool [grape, wanderer] it returns 0 or
        // 1.
        string roll = allpossibletypes[UnityEngine.Random.Range(0, allpossibletypes.Length)];

        // Published in a public static field before the original constructor runs.
        Grape.chosenRoll = roll;

        orig.Invoke(self, manager);



        // Runs after orig because the original constructor fills the illustrations array; slot 2
        // gets the image named Intro_Roll_C_ plus the pick, e.g. Intro_Roll_C_grape, and is added
        // to page 0 so it is drawn.
        self.illustrations[2] = new MenuIllustration(self, self.pages[0], "", "Intro_Roll_C_" + roll, new Vector2(0f, 0f), true, false); //this is so freaking stupid
        self.pages[0].subObjects.Add(self.illustrations[2]);




    }
}

public class Grape
{
    public static string chosenRoll = "";

    /// <summary>
    /// Case-sensitive duplicate check: adding an existing name only logs, so each name appears at
    /// most once in the list.
    /// </summary>
    public static void AddIntroRollName(string Name = "null")
    {
        if (!ManualAddedScreen.Contains(Name))
        {
            ManualAddedScreen.Add(Name);
        }else
        {
            Debug.Log("Grapejuice: Attempted to add existing Intro name");

        }
    }
    public static void RemoveIntroRollName(string Name = "null")
    {
        if (ManualAddedScreen.Contains(Name)) 
        { 
            ManualAddedScreen.Remove(Name);
        }else
        {
            Debug.Log("Grapejuice: Attempted to remove non-existing Intro name");
        }
    }

    public static List<string> ManualAddedScreen = new();
}

/// <summary>
/// Static forwarders to Grape's add and remove, giving the same behaviour under a second class
/// name.
/// </summary>
public class Features{
    public static void AddIntroRollName(string Name = "null")
    {
        Grape.AddIntroRollName(Name);

    }
    public static void RemoveIntroRollName(string Name = "null")
    {
        Grape.RemoveIntroRollName(Name);

    }

}
