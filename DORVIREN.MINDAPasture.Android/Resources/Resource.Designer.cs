#pragma warning disable 1591

namespace DORVIREN.MINDAPasture.Android {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
		}
		
		public partial class Attribute {
			
			// aapt resource value: 0x7f010003
			public const int behindOffset = 2130771971;
			
			// aapt resource value: 0x7f010005
			public const int behindScrollScale = 2130771973;
			
			// aapt resource value: 0x7f010004
			public const int behindWidth = 2130771972;
			
			// aapt resource value: 0x7f01000b
			public const int fadeDegree = 2130771979;
			
			// aapt resource value: 0x7f01000a
			public const int fadeEnabled = 2130771978;
			
			// aapt resource value: 0x7f010000
			public const int mode = 2130771968;
			
			// aapt resource value: 0x7f01000d
			public const int selectorDrawable = 2130771981;
			
			// aapt resource value: 0x7f01000c
			public const int selectorEnabled = 2130771980;
			
			// aapt resource value: 0x7f010008
			public const int shadowDrawable = 2130771976;
			
			// aapt resource value: 0x7f010009
			public const int shadowWidth = 2130771977;
			
			// aapt resource value: 0x7f010006
			public const int touchModeAbove = 2130771974;
			
			// aapt resource value: 0x7f010007
			public const int touchModeBehind = 2130771975;
			
			// aapt resource value: 0x7f010001
			public const int viewAbove = 2130771969;
			
			// aapt resource value: 0x7f010002
			public const int viewBehind = 2130771970;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class Boolean {
			
			// aapt resource value: 0x7f060000
			public const int ga_reportUncaughtExceptions = 2131099648;

			static Boolean() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean() {
			}
		}
		
		public partial class Color {
			
			// aapt resource value: 0x7f070002
			public const int minda_blue = 2131165186;
			
			// aapt resource value: 0x7f07000c
			public const int minda_bluegrey = 2131165196;
			
			// aapt resource value: 0x7f070000
			public const int minda_darkblue = 2131165184;
			
			// aapt resource value: 0x7f070001
			public const int minda_darkblue_disabled = 2131165185;
			
			// aapt resource value: 0x7f070008
			public const int minda_darkgrey = 2131165192;
			
			// aapt resource value: 0x7f070007
			public const int minda_grey = 2131165191;
			
			// aapt resource value: 0x7f070003
			public const int minda_lightblue = 2131165187;
			
			// aapt resource value: 0x7f07000b
			public const int minda_lightgrey = 2131165195;
			
			// aapt resource value: 0x7f070005
			public const int minda_lightorange = 2131165189;
			
			// aapt resource value: 0x7f070009
			public const int minda_menugrey = 2131165193;
			
			// aapt resource value: 0x7f070004
			public const int minda_orange = 2131165188;
			
			// aapt resource value: 0x7f070006
			public const int minda_red = 2131165190;
			
			// aapt resource value: 0x7f07000a
			public const int minda_understatedgrey = 2131165194;
			
			// aapt resource value: 0x7f07000d
			public const int minda_white = 2131165197;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int animate_rotate = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int animated_loading_icon_dark = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int animated_loading_icon_light = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int app_icon = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int bullet = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int button = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int button_menu = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int button_orange_background = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int button_red_background = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int button_sync = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int button_template = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int clean_app_icon = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int clean_app_icon_small = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int clean_app_iconn = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int clean_minda_logo = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int down_arrow = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int edittext = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int Icon = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int launcher_icon = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int listitem_background = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int listitem_textcolor = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int menubutton_bars = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int menuitem_background = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int menuitem_badge_grey = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int menuitem_badge_lightgrey = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int menuitem_textcolour = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int minda_logo = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int radiobutton_tab = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int radiobutton_tab_textcolor = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int splash = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int static_loading_icon_dark = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int static_loading_icon_light = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int sync = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int up_arrow = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int sync_rotating = 2130837538;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			// aapt resource value: 0x7f05004d
			public const int AcceptButton = 2131034189;
			
			// aapt resource value: 0x7f050039
			public const int AccountName = 2131034169;
			
			// aapt resource value: 0x7f050022
			public const int AreaAscSort = 2131034146;
			
			// aapt resource value: 0x7f050023
			public const int AreaDescSort = 2131034147;
			
			// aapt resource value: 0x7f050021
			public const int AreaHeader = 2131034145;
			
			// aapt resource value: 0x7f050046
			public const int AreaPlaceholder = 2131034182;
			
			// aapt resource value: 0x7f050028
			public const int AvailableDryMatterAscSort = 2131034152;
			
			// aapt resource value: 0x7f050029
			public const int AvailableDryMatterDescSort = 2131034153;
			
			// aapt resource value: 0x7f050027
			public const int AvailableDryMatterHeader = 2131034151;
			
			// aapt resource value: 0x7f05004a
			public const int AvailableToday = 2131034186;
			
			// aapt resource value: 0x7f05004b
			public const int AvailableYesterday = 2131034187;
			
			// aapt resource value: 0x7f05001f
			public const int Average = 2131034143;
			
			// aapt resource value: 0x7f050016
			public const int BackButton = 2131034134;
			
			// aapt resource value: 0x7f050008
			public const int DoneButton = 2131034120;
			
			// aapt resource value: 0x7f050040
			public const int Environment = 2131034176;
			
			// aapt resource value: 0x7f050012
			public const int FarmCustomerName = 2131034130;
			
			// aapt resource value: 0x7f050010
			public const int FarmLayoutRoot = 2131034128;
			
			// aapt resource value: 0x7f050013
			public const int FarmList = 2131034131;
			
			// aapt resource value: 0x7f050011
			public const int FarmName = 2131034129;
			
			// aapt resource value: 0x7f05001b
			public const int FarmWalkButton = 2131034139;
			
			// aapt resource value: 0x7f05002b
			public const int FarmWalkLayoutRoot = 2131034155;
			
			// aapt resource value: 0x7f05002d
			public const int FarmWalkList = 2131034157;
			
			// aapt resource value: 0x7f050015
			public const int GoOnlineButton = 2131034133;
			
			// aapt resource value: 0x7f050018
			public const int HelpText = 2131034136;
			
			// aapt resource value: 0x7f050017
			public const int HelpTitle = 2131034135;
			
			// aapt resource value: 0x7f05000b
			public const int HelperText = 2131034123;
			
			// aapt resource value: 0x7f050025
			public const int LatestCoverAscSort = 2131034149;
			
			// aapt resource value: 0x7f050026
			public const int LatestCoverDescSort = 2131034150;
			
			// aapt resource value: 0x7f050024
			public const int LatestCoverHeader = 2131034148;
			
			// aapt resource value: 0x7f050005
			public const int LayoutRoot = 2131034117;
			
			// aapt resource value: 0x7f05002e
			public const int ListItemLayoutRoot = 2131034158;
			
			// aapt resource value: 0x7f05002f
			public const int ListItemTitle = 2131034159;
			
			// aapt resource value: 0x7f050030
			public const int LoadingLayoutRoot = 2131034160;
			
			// aapt resource value: 0x7f050031
			public const int LoadingText = 2131034161;
			
			// aapt resource value: 0x7f05000e
			public const int NextButton = 2131034126;
			
			// aapt resource value: 0x7f050014
			public const int NoItemsMessage = 2131034132;
			
			// aapt resource value: 0x7f050045
			public const int PaddockArea = 2131034181;
			
			// aapt resource value: 0x7f050034
			public const int PaddockName = 2131034164;
			
			// aapt resource value: 0x7f05003e
			public const int Password = 2131034174;
			
			// aapt resource value: 0x7f05000a
			public const int PastureCover = 2131034122;
			
			// aapt resource value: 0x7f050020
			public const int PrePost = 2131034144;
			
			// aapt resource value: 0x7f05000d
			public const int PreviousButton = 2131034125;
			
			// aapt resource value: 0x7f050043
			public const int PreviousDaysAgo = 2131034179;
			
			// aapt resource value: 0x7f050009
			public const int PriorCoverText = 2131034121;
			
			// aapt resource value: 0x7f050033
			public const int Progress = 2131034163;
			
			// aapt resource value: 0x7f050041
			public const int RegisterOnlineButton = 2131034177;
			
			// aapt resource value: 0x7f050038
			public const int SideMenuLayoutRoot = 2131034168;
			
			// aapt resource value: 0x7f05003f
			public const int SignInButton = 2131034175;
			
			// aapt resource value: 0x7f05003a
			public const int SignOut = 2131034170;
			
			// aapt resource value: 0x7f05001c
			public const int SummaryButton = 2131034140;
			
			// aapt resource value: 0x7f05002a
			public const int SummaryFarmList = 2131034154;
			
			// aapt resource value: 0x7f05001d
			public const int SummaryLayoutRoot = 2131034141;
			
			// aapt resource value: 0x7f050019
			public const int SyncButton = 2131034137;
			
			// aapt resource value: 0x7f05002c
			public const int TabHelperText = 2131034156;
			
			// aapt resource value: 0x7f05004c
			public const int TermsAndConditionsText = 2131034188;
			
			// aapt resource value: 0x7f050007
			public const int Title = 2131034119;
			
			// aapt resource value: 0x7f050035
			public const int TodaysCover = 2131034165;
			
			// aapt resource value: 0x7f050048
			public const int TotalToday = 2131034184;
			
			// aapt resource value: 0x7f050049
			public const int TotalYesterday = 2131034185;
			
			// aapt resource value: 0x7f05000f
			public const int TotallyUselessText = 2131034127;
			
			// aapt resource value: 0x7f050032
			public const int UnsentEventsCount = 2131034162;
			
			// aapt resource value: 0x7f050006
			public const int UpButton = 2131034118;
			
			// aapt resource value: 0x7f050037
			public const int UploadInProgress = 2131034167;
			
			// aapt resource value: 0x7f05003d
			public const int Username = 2131034173;
			
			// aapt resource value: 0x7f05003c
			public const int Version = 2131034172;
			
			// aapt resource value: 0x7f050003
			public const int fullscreen = 2131034115;
			
			// aapt resource value: 0x7f050036
			public const int kgDM = 2131034166;
			
			// aapt resource value: 0x7f050000
			public const int left = 2131034112;
			
			// aapt resource value: 0x7f05000c
			public const int linearLayout1 = 2131034124;
			
			// aapt resource value: 0x7f050044
			public const int linearLayout2 = 2131034180;
			
			// aapt resource value: 0x7f050047
			public const int linearLayout3 = 2131034183;
			
			// aapt resource value: 0x7f050002
			public const int margin = 2131034114;
			
			// aapt resource value: 0x7f05003b
			public const int menuFarmList = 2131034171;
			
			// aapt resource value: 0x7f05001a
			public const int radioGroup1 = 2131034138;
			
			// aapt resource value: 0x7f050001
			public const int right = 2131034113;
			
			// aapt resource value: 0x7f050004
			public const int selected_view = 2131034116;
			
			// aapt resource value: 0x7f050042
			public const int slidingmenumain = 2131034178;
			
			// aapt resource value: 0x7f05001e
			public const int tableRow1 = 2131034142;
			
			// aapt resource value: 0x7f05004e
			public const int AuthProgressView = 2131034190;
			
			// aapt resource value: 0x7f05004f
			public const int AveragePastureCover = 2131034191;
			
			// aapt resource value: 0x7f050050
			public const int DayTitleBar = 2131034192;
			
			// aapt resource value: 0x7f050051
			public const int DayTitleLabel = 2131034193;
			
			// aapt resource value: 0x7f050052
			public const int FarmMenuListView = 2131034194;
			
			// aapt resource value: 0x7f050053
			public const int HomeExpandMenuButton = 2131034195;
			
			// aapt resource value: 0x7f050054
			public const int HomeHeaderLabel = 2131034196;
			
			// aapt resource value: 0x7f050055
			public const int HomeSyncButton = 2131034197;
			
			// aapt resource value: 0x7f050056
			public const int HomeVersionText = 2131034198;
			
			// aapt resource value: 0x7f050057
			public const int ImageSortHaAsc = 2131034199;
			
			// aapt resource value: 0x7f050058
			public const int ImageSortHaDesc = 2131034200;
			
			// aapt resource value: 0x7f050059
			public const int ImageSortPaddockAsc = 2131034201;
			
			// aapt resource value: 0x7f05005a
			public const int ImageSortPaddockDesc = 2131034202;
			
			// aapt resource value: 0x7f05005b
			public const int ImageSortTimeAsc = 2131034203;
			
			// aapt resource value: 0x7f05005c
			public const int ImageSortTimeDesc = 2131034204;
			
			// aapt resource value: 0x7f05005d
			public const int OverlayTitle = 2131034205;
			
			// aapt resource value: 0x7f05005e
			public const int PaddocksListView = 2131034206;
			
			// aapt resource value: 0x7f05005f
			public const int PrePostGrazingSummary = 2131034207;
			
			// aapt resource value: 0x7f050060
			public const int SignOutMenu = 2131034208;
			
			// aapt resource value: 0x7f050061
			public const int SignOutUserName = 2131034209;
			
			// aapt resource value: 0x7f050062
			public const int SortHaHeading = 2131034210;
			
			// aapt resource value: 0x7f050063
			public const int SortPaddockHeading = 2131034211;
			
			// aapt resource value: 0x7f050064
			public const int SortTimeHeading = 2131034212;
			
			// aapt resource value: 0x7f050065
			public const int SummaryListView = 2131034213;
			
			// aapt resource value: 0x7f050066
			public const int SummaryRadioButton = 2131034214;
			
			// aapt resource value: 0x7f050067
			public const int SummaryTitlebar = 2131034215;
			
			// aapt resource value: 0x7f050068
			public const int farmListView = 2131034216;
			
			// aapt resource value: 0x7f050069
			public const int farmsLoadingLayoutRoot = 2131034217;
			
			// aapt resource value: 0x7f05006a
			public const int goOnlineButton = 2131034218;
			
			// aapt resource value: 0x7f05006b
			public const int loadingLayoutNote = 2131034219;
			
			// aapt resource value: 0x7f05006c
			public const int noFarmsTextView = 2131034220;
			
			// aapt resource value: 0x7f05006d
			public const int upButton = 2131034221;

			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7f030000
			public const int EnterCover = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int FarmItem = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int FarmSelection = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int Help = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int Home = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int ListItem = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int Loading = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int MenuFarmItem = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int PaddockItem = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int SideMenu = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int SignIn = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int SignInHelp = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int slidingmenumain = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int SummaryItem = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int TermsAndConditions = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int FarmSelectionLayout = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int FarmsMenu = 2130903056;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}

		public partial class String {
			
			// aapt resource value: 0x7f080000
			public const int label = 2131230720;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public partial class Style {
			
			// aapt resource value: 0x7f090017
			public const int Button = 2131296279;
			
			// aapt resource value: 0x7f090018
			public const int Button_Large = 2131296280;
			
			// aapt resource value: 0x7f090019
			public const int Button_Large_Orange = 2131296281;
			
			// aapt resource value: 0x7f09001a
			public const int Button_Large_Red = 2131296282;
			
			// aapt resource value: 0x7f09001b
			public const int Button_Menu = 2131296283;
			
			// aapt resource value: 0x7f09001d
			public const int Button_Normal = 2131296285;
			
			// aapt resource value: 0x7f09001e
			public const int Button_Normal_Orange = 2131296286;
			
			// aapt resource value: 0x7f09001c
			public const int Button_Sync = 2131296284;
			
			// aapt resource value: 0x7f090015
			public const int FarmItem = 2131296277;
			
			// aapt resource value: 0x7f090016
			public const int FarmItem_RadioButton = 2131296278;
			
			// aapt resource value: 0x7f090014
			public const int ListItem = 2131296276;
			
			// aapt resource value: 0x7f090013
			public const int ListView = 2131296275;
			
			// aapt resource value: 0x7f09001f
			public const int RadioButtonTab = 2131296287;
			
			// aapt resource value: 0x7f090000
			public const int SummaryValuesToday = 2131296256;
			
			// aapt resource value: 0x7f090001
			public const int SummaryValuesYesterday = 2131296257;
			
			// aapt resource value: 0x7f090003
			public const int Text = 2131296259;
			
			// aapt resource value: 0x7f090010
			public const int Text_CopyDark = 2131296272;
			
			// aapt resource value: 0x7f090011
			public const int Text_CopyDark_Bold = 2131296273;
			
			// aapt resource value: 0x7f090012
			public const int Text_CopyLight = 2131296274;
			
			// aapt resource value: 0x7f090009
			public const int Text_CopyWhite = 2131296265;
			
			// aapt resource value: 0x7f090006
			public const int Text_Cover = 2131296262;
			
			// aapt resource value: 0x7f090004
			public const int Text_Derived = 2131296260;
			
			// aapt resource value: 0x7f09000d
			public const int Text_ErrorMessage = 2131296269;
			
			// aapt resource value: 0x7f090007
			public const int Text_Header = 2131296263;
			
			// aapt resource value: 0x7f090008
			public const int Text_Header_Bold = 2131296264;
			
			// aapt resource value: 0x7f09000b
			public const int Text_InputField = 2131296267;
			
			// aapt resource value: 0x7f09000c
			public const int Text_InputField_Large = 2131296268;
			
			// aapt resource value: 0x7f09000a
			public const int Text_InputFieldLabel = 2131296266;
			
			// aapt resource value: 0x7f09000e
			public const int Text_MenuHeader = 2131296270;
			
			// aapt resource value: 0x7f09000f
			public const int Text_MenuItem = 2131296271;
			
			// aapt resource value: 0x7f090005
			public const int Text_Title = 2131296261;
			
			// aapt resource value: 0x7f090002
			public const int Theme_Splash = 2131296258;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public partial class Xml {
			
			// aapt resource value: 0x7f040000
			public const int authenticator = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int authenticatorprefs = 2130968577;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
		
		public partial class Styleable {
			
			public static int[] SlidingMenu = new int[] {
					2130771968,
					2130771969,
					2130771970,
					2130771971,
					2130771972,
					2130771973,
					2130771974,
					2130771975,
					2130771976,
					2130771977,
					2130771978,
					2130771979,
					2130771980,
					2130771981};
			
			// aapt resource value: 3
			public const int SlidingMenu_behindOffset = 3;
			
			// aapt resource value: 5
			public const int SlidingMenu_behindScrollScale = 5;
			
			// aapt resource value: 4
			public const int SlidingMenu_behindWidth = 4;
			
			// aapt resource value: 11
			public const int SlidingMenu_fadeDegree = 11;
			
			// aapt resource value: 10
			public const int SlidingMenu_fadeEnabled = 10;
			
			// aapt resource value: 0
			public const int SlidingMenu_mode = 0;
			
			// aapt resource value: 13
			public const int SlidingMenu_selectorDrawable = 13;
			
			// aapt resource value: 12
			public const int SlidingMenu_selectorEnabled = 12;
			
			// aapt resource value: 8
			public const int SlidingMenu_shadowDrawable = 8;
			
			// aapt resource value: 9
			public const int SlidingMenu_shadowWidth = 9;
			
			// aapt resource value: 6
			public const int SlidingMenu_touchModeAbove = 6;
			
			// aapt resource value: 7
			public const int SlidingMenu_touchModeBehind = 7;
			
			// aapt resource value: 1
			public const int SlidingMenu_viewAbove = 1;
			
			// aapt resource value: 2
			public const int SlidingMenu_viewBehind = 2;
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}

	}
	
}
#pragma warning restore 1591
