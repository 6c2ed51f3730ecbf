/*
 * Defines the Remix options page with two checkboxes: one limiting intros to modded ones, one
 * allowing the grapejuice logo. The constructor binds both static Configurables, so they exist
 * only after an instance is made. Initialize counts the available custom intros from the manual
 * name list and from SlugBase characters with the intro-roll feature, and if there are none it
 * forces the logo option on and locks its checkbox.
 */
using Menu.Remix.MixedUI;
using UnityEngine;

namespace Grapejuice
{
    public class GJOptions : OptionInterface
    {
        /// <summary>
        /// Static so the plugin's intro hook can read them without holding the options instance;
        /// null until the constructor runs.
        /// </summary>
        public static Configurable<bool> ModdedOnly;
        public static Configurable<bool> GrapejuiceLogo;

        public GJOptions()
        {
            //Set your default values here
            ModdedOnly = config.Bind("moddedintroonly", false);
            GrapejuiceLogo = config.Bind("grapejuicelogoallowed", true);


        }

        //To call translations easily
        public static string BPTranslate(string t)
        {
            return OptionInterface.Translate(t);
        }

        public override void Initialize()
        {
            base.Initialize();

            Tabs = [new OpTab(this, "Settings")];

            //Make checkboxes
            var modded = new OpCheckBox(GJOptions.ModdedOnly, new Vector2(15f, 530f)); //Defines the checkbox and ties it to the config option
            var logo = new OpCheckBox(GJOptions.GrapejuiceLogo, new Vector2(15f, 490f)); //Defines the checkbox and ties it to the config option
            // Shares the checkbox's bump behaviour so hovering the label highlights the box as
            // well.
            var logoLabel = new OpLabel(45f,490f,BPTranslate("Allow Grapejuice Logo"))
            {
                bumpBehav = logo.bumpBehav
            };
            logoLabel.description = BPTranslate("Toggle if you want the grapejuice logo to show up, disable if you want a even higher chance of another mods custom intro.");

            // Counts every non-null manual name, including the "grape" entry while it is still in
            // the list, plus each SlugBase character whose feature is present and true.
            int customIntros = 0;
            if(Grape.ManualAddedScreen is not null){
                if(Grape.ManualAddedScreen.Count > 0){
                    foreach (string? s in Grape.ManualAddedScreen){
                        if(s == null){ continue;}
                        else { ++customIntros; }
                    }

                }

            }
            if(SlugBase.SlugBaseCharacter.Registry is not null)
            {
                if (SlugBase.SlugBaseCharacter.Registry.Keys is not null)
                {
                    foreach (SlugcatStats.Name sn in SlugBase.SlugBaseCharacter.Registry.Keys)
                    {
                        if (sn == null) { continue; }
                        if (SlugBase.SlugBaseCharacter.TryGet(sn, out SlugBase.SlugBaseCharacter sb))
                        {
                            if (sb != null)
                            {
                                if (sb.Features.TryGet(Plugin.HasIntroRoll, out var enableintro))
                                {
                                    if (enableintro) //If this is false any results wont really matter.
                                    {
                                        ++customIntros;
                                        

                                    }
                                }
                            }

                        }

                    }

                }

            }
            // With a count of zero the logo option is forced on and its checkbox greyed out, so it
            // cannot be unticked.
            if (customIntros == 0)
            {
                GJOptions.GrapejuiceLogo.Value = true;
                logo.greyedOut = true;
                logo.value = "true";
                // Replaces the label before it is added below, so the page shows this explanatory
                // description instead of the default one.
                logoLabel = new OpLabel(45f, 490f, BPTranslate("Allow Grapejuice Logo"))
                {
                    bumpBehav = logo.bumpBehav
                };
                logoLabel.description = BPTranslate("There's no custom Intros, and Grapejuice needs atleast one custom intro to function, thanks Wren.");


            }
                //Add the checkboxes and texts
                Tabs[0].AddItems(new UIelement[] {
                modded,
                new OpLabel(45f, 530f, BPTranslate("Modded intro's only")){
                    bumpBehav = modded.bumpBehav,
                    description = BPTranslate("Toggle if only modded intro rolls show up.")
                }
                });

            // The logo checkbox and whichever label was last assigned to logoLabel go on the same
            // tab.
            Tabs[0].AddItems(new UIelement[]{ logo, logoLabel });

        }
    }
}
