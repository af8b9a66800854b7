/*
 * Maps each UIPrefab value to the path of its prefab under a Unity Resources folder, and builds
 * sprite paths for tutorial portraits. The name table is a private static readonly dictionary,
 * filled once when the class is first used; Get is the only member that reads it.
 * UIUtil.MakeUIPrefab passes the path from Get straight to Resources.Load and gives up when that
 * path is null. A new UIPrefab value therefore needs a matching entry here. Because the collection
 * initializer calls Add, listing the same key twice throws while the class initializes, and every
 * member of the class then fails.
 */
using System.Collections.Generic;

namespace Game.Util {
    /// <summary>
    /// Has only static members, and with no access modifier it is internal, so only code in the
    /// same assembly can reach these paths or the lookup.
    /// </summary>
    class UIPrefabNames {
        // the old late-binding way to load sprites, retained in case we need to port any others 
        // over as well
        public static readonly string[] MULTISPRITES = new string[] {
            "Collapsing Card/Card Images",
            "Collapsing Card/Card Overlays Buzz",
            "Collapsing Card/Card Overlays Influence",
            "Main Menu/IAP Banners"
        };

        /// <summary>
        /// Relative to a Resources folder. The trailing slash matters, because
        /// MakeTutorialPortraitSpriteName joins this prefix to the sprite name without adding a
        /// separator of its own. Dropping the slash would turn "Admin 4" into
        /// "Tutorial/PortraitsAdmin 4".
        /// </summary>
        public static readonly string TUT_PORTRAITS_DIR = "Tutorial/Portraits/";
        /// <summary>
        /// A bare sprite name, not a loadable path. It becomes one only after prefixing, so
        /// MakeTutorialPortraitSpriteName(TUT_PORTRAIT_DEFAULT) gives "Tutorial/Portraits/Admin 4".
        /// </summary>
        public static readonly string TUT_PORTRAIT_DEFAULT = "Admin 4";

        // used for loading sprites outside of the prefab context
        public static string MakeTutorialPortraitSpriteName(string sprite) {
            // Plain string concatenation with no trimming or checks. A null sprite yields just the
            // directory, because C# concatenation treats null as empty. A name that already
            // carries the prefix gets it twice, for example
            // "Tutorial/Portraits/Tutorial/Portraits/Admin 4".
            return TUT_PORTRAITS_DIR + sprite;
        }

        // maps each UI element to the resource path of its prefab
        private static readonly Dictionary<UIPrefab, string> names = new Dictionary<UIPrefab, string>() {
            { UIPrefab.MenuMain,        "Main Menu/Main Menu" },
            { UIPrefab.MenuTopLevel,    "Main Menu/Holders/Top Level" },
            { UIPrefab.MenuNewGame,     "Main Menu/Holders/New Game" },
            { UIPrefab.MenuLotSize,     "Main Menu/Holders/Lot Size" },
            { UIPrefab.MenuSummary,     "Main Menu/Holders/Summary" },
            { UIPrefab.MenuTutorials,   "Main Menu/Holders/Tutorials" },
            { UIPrefab.MenuIAP,         "Main Menu/Holders/In App Purchase" },

            { UIPrefab.HUDLayers,       "HUD/Layers" },
            { UIPrefab.HUDClock,        "HUD/Clock" },
            { UIPrefab.HUDInfoPlacement,    "HUD/Info Placement" },
            { UIPrefab.HUDWarningInfo,      "HUD/Warning Info" },
            { UIPrefab.HUDPlacementConfirmation, "HUD/Placement Confirmation" },
            { UIPrefab.TextMouseover,   "HUD/Text Mouseover" },
            { UIPrefab.TextMouseoverHotels, "HUD/Text Mouseover Hotels" },

            { UIPrefab.BuildRibbonButton,           "HUD/Build/Ribbon Button" },
            { UIPrefab.BuildRibbonButtonPreview,    "HUD/Build/Ribbon Button Preview" },
            { UIPrefab.BuildRibbonSeparator,        "HUD/Build/Ribbon Panel" },
            { UIPrefab.BuildRibbonText,             "HUD/Build/Ribbon Text" },
            { UIPrefab.BuildRibbonTabButton,        "HUD/Build/Tab Button" },

            { UIPrefab.BackButton,          "HUD/Build/Back Button" },
            { UIPrefab.Ribbon,              "HUD/Build/Ribbon" },

            { UIPrefab.InfoUnit,            "Unit Info/UnitInfoDialog" },
            { UIPrefab.InfoPeeps,           "Unit Info/PeepInfo" },

            { UIPrefab.MoveInsAdDialog,     "MoveIns/Ad Dialog" },
            { UIPrefab.MoveInsAdEntry,      "MoveIns/Ad Entry" },
            { UIPrefab.MoveInsTenantsDialog, "MoveIns/Move In Dialog" },
            { UIPrefab.MoveInsTenantsDialogResidential, "MoveIns/Move In Dialog Residential" },
            { UIPrefab.MoveInsTenantEntry, "MoveIns/Move In Entry" },
            { UIPrefab.MoveInsTenantEntryResidential, "MoveIns/Move In Entry Residential" },			
            { UIPrefab.MoveInsServicesDialog, "MoveIns/Services Dialog" },
            { UIPrefab.MoveInsServicesDialogEntry, "MoveIns/Services Dialog Entry" },

            { UIPrefab.VendingPopup,        "Vending/Vending Popup"},
            { UIPrefab.VendingPopupCard,    "Vending/Card"},

            { UIPrefab.QuestDialog,         "Quests/Quest Dialog"},
            { UIPrefab.QuestEntryDescription, "Quests/Entry Text"},
            { UIPrefab.QuestImages,         "Quests/Entry Images" },

            { UIPrefab.GoldenAgePopup,      "Golden Age/Popup"},

            { UIPrefab.OKPopup,             "Popups/Ok Popup" },
            { UIPrefab.OKCancelPopup,       "Popups/Ok Cancel Popup" },
            { UIPrefab.LoadingPopup,        "Popups/Loading Popup" },
            { UIPrefab.NewGamePopup,        "Popups/New Game Popup" },
            { UIPrefab.PrivacyPolicyPopup,  "Popups/Privacy Policy Popup" },

            { UIPrefab.ConsultantPopup,     "Consultants/Consultant Popup" },

            { UIPrefab.BudgetPopup,         "Economy/Budget Dialog" },
            { UIPrefab.CashflowTodayPopup, "Economy/Cashflow Today" },
            { UIPrefab.RentPopup,           "Economy/Rent Dialog" },
            { UIPrefab.LoansPopup,          "Economy/Loans Dialog"},
            { UIPrefab.LoanCard,            "Economy/Loan Card" },

            { UIPrefab.OneTimeHintPanel,    "One Time Hint Panel"},

            { UIPrefab.TickerPanel,         "Tickers/Ticker Panel" },
            { UIPrefab.QuestPanel,          "Tickers/Quest Panel" },
            { UIPrefab.TickerEntryText,     "Tickers/Ticker Entry Text" },
            { UIPrefab.TickerEntryQuest,    "Tickers/Ticker Entry Quest" },

            { UIPrefab.FlyoutSimple,        "Flyout - Simple" },

            { UIPrefab.Options,             "Popups/Options Popup" },

            { UIPrefab.LoadSave,            "Saving/Load Save Popup" },
            { UIPrefab.SaveSlot,            "Saving/Save File Panel" },
            { UIPrefab.NewSaveSlot,         "Saving/New Save Panel" },

            { UIPrefab.ScenarioMapsPopup,   "Scenarios/Scenario Maps Popup" },
            { UIPrefab.ScenarioMap,         "Scenarios/Scenario Map" },
            { UIPrefab.ScenarioPin,         "Scenarios/Scenario Pin" },
            { UIPrefab.ScenarioInfoPopup,   "Scenarios/Scenario Info Popup" },
            { UIPrefab.ScenarioIntroPopup,  "Scenarios/Scenario Intro Popup" },
            { UIPrefab.MedalsPopup,         "Scenarios/Medals Popup" },
            { UIPrefab.MedalsColumn,        "Scenarios/Medals Column" },

            { UIPrefab.AdaReport,           "Ada/Report Dialog" },
            { UIPrefab.AdaButton,           "Ada/Button Entry" },

            { UIPrefab.LotInfoDialog,       "Lot Display/Lot Info" },
            { UIPrefab.LotHLine,            "Lot Display/HLine" },
            { UIPrefab.LotVLine,            "Lot Display/VLine" },
            { UIPrefab.LotHLineBorder,      "Lot Display/HLine Border" },
            { UIPrefab.LotVLineBorder,      "Lot Display/VLine Border" },
            { UIPrefab.LotFloorNumber,      "Lot Display/Floor Number" },

            { UIPrefab.TutorialTopRightInfo, "Tutorial/Top Right Info" },
            { UIPrefab.TutorialTopCenterInfo, "Tutorial/Top Center Info" },
            { UIPrefab.TutorialMiddleCenterInfo, "Tutorial/Middle Center Info" },

            { UIPrefab.TutorialArrowRight,  "Tutorial/Arrow Right" },
            { UIPrefab.TutorialArrowLeft,   "Tutorial/Arrow Left" },
            { UIPrefab.TutorialArrowDown,   "Tutorial/Arrow Down" },
            { UIPrefab.TutorialArrowUp,     "Tutorial/Arrow Up" },

            { UIPrefab.TutorialHighlight,    "Tutorial/Highlight"},
            { UIPrefab.TutorialMask,         "Tutorial/Mask"},

            { UIPrefab.HotelRoomsPopup,    "Hotels/Hotel Rooms Popup"},
            { UIPrefab.HotelRoomsCard,     "Hotels/Hotel Rooms Card"},
            { UIPrefab.HotelRatingsPopup,   "Hotels/Hotel Ratings Popup" },
            { UIPrefab.HotelPerformerListPopup, "Hotels/Performer List Popup" },
            { UIPrefab.HotelPerformerListCard, "Hotels/Performer List Card" },
            { UIPrefab.HotelPerformerDetailsPopup, "Hotels/Performer Details Popup" },
            { UIPrefab.HotelPerformerRoomPopup, "Hotels/Performer Room Popup" },
            { UIPrefab.HotelPerformerRoomCard, "Hotels/Performer Room Card" },

            { UIPrefab.DrawerLayouts, "HUD/LayersDrawer" },
            { UIPrefab.DrawerDialogs, "HUD/DialogsDrawer" },

            { UIPrefab.CollapsingCard, "Collapsing Card/Collapsing Card" },
            { UIPrefab.CollapsingTutorialCard, "Main Menu/Cards/Tutorial Card" },
            { UIPrefab.CollapsingCardSpriteHolder, "Collapsing Card/Image with Overlay" },

            // End game cards
            { UIPrefab.PurchaseCard, "Main Menu/Cards/Purchase Card Short" },

            // IAP
            { UIPrefab.PurchasePopup, "Popups/IAP Popup" },
        };

        /// <summary>
        /// Returns the Resources path for a UI element, for example UIPrefab.LoadingPopup gives
        /// "Popups/Loading Popup". Resources.Load takes this form with no file extension and with
        /// forward slashes between subfolders. UIUtil.MakeUIPrefab treats a null result here as a
        /// missing entry and returns null instead of loading and instantiating anything. Callers
        /// that go through it must therefore be ready for a null GameObject when an enum value has
        /// no entry.
        /// </summary>
        public static string Get(UIPrefab prefab) {
            // Both the lookup and the handling of a value with no entry are delegated to
            // DictionaryUtil.FindOrWarn, which is passed the table, the key and the message
            // "Missing prefab".
            return DictionaryUtil.FindOrWarn(names, prefab, "Missing prefab");
        }
    }
}
