#pragma warning disable 1591

namespace SoulcraftArena
{
	public partial class Resource
	{
		public partial class Styleable
		{
			public static int[] ActionBar = new int[] {
			2130771984,
			2130771986,
			2130771987,
			2130771988,
			2130771989,
			2130771990,
			2130771991,
			2130771992,
			2130771993,
			2130771994,
			2130771995,
			2130771996,
			2130771997,
			2130771998,
			2130771999,
			2130772000,
			2130772001,
			2130772002,
			2130772003,
			2130772004,
			2130772005,
			2130772006,
			2130772007,
			2130772008,
			2130772009,
			2130772010,
			2130772106};
			public const int ActionBar_background = 10;
			public const int ActionBar_backgroundSplit = 12;
			public const int ActionBar_backgroundStacked = 11;
			public const int ActionBar_contentInsetEnd = 21;
			public const int ActionBar_contentInsetLeft = 22;
			public const int ActionBar_contentInsetRight = 23;
			public const int ActionBar_contentInsetStart = 20;
			public const int ActionBar_customNavigationLayout = 13;
			public const int ActionBar_displayOptions = 3;
			public const int ActionBar_divider = 9;
			public const int ActionBar_elevation = 24;
			public const int ActionBar_height = 0;
			public const int ActionBar_hideOnContentScroll = 19;
			public const int ActionBar_homeAsUpIndicator = 26;
			public const int ActionBar_homeLayout = 14;
			public const int ActionBar_icon = 7;
			public const int ActionBar_indeterminateProgressStyle = 16;
			public const int ActionBar_itemPadding = 18;
			public const int ActionBar_logo = 8;
			public const int ActionBar_navigationMode = 2;
			public const int ActionBar_popupTheme = 25;
			public const int ActionBar_progressBarPadding = 17;
			public const int ActionBar_progressBarStyle = 15;
			public const int ActionBar_subtitle = 4;
			public const int ActionBar_subtitleTextStyle = 6;
			public const int ActionBar_title = 1;
			public const int ActionBar_titleTextStyle = 5;

			public static int[] ActionBarLayout = new int[] {
			16842931};
			public const int ActionBarLayout_android_layout_gravity = 0;
			
			public static int[] ActionMenuItemView = new int[] {
			16843071};
			public const int ActionMenuItemView_android_minWidth = 0;
			
			public static int[] ActionMenuView;
			public static int[] ActionMode = new int[] {
			2130771984,
			2130771990,
			2130771991,
			2130771995,
			2130771997,
			2130772011};
			public const int ActionMode_background = 3;
			public const int ActionMode_backgroundSplit = 4;
			public const int ActionMode_closeItemLayout = 5;
			public const int ActionMode_height = 0;
			public const int ActionMode_subtitleTextStyle = 2;
			public const int ActionMode_titleTextStyle = 1;

			public static int[] ActivityChooserView = new int[] {
			2130772012,
			2130772013};
			public const int ActivityChooserView_expandActivityOverflowButtonDrawable = 1;
			public const int ActivityChooserView_initialActivityCount = 0;
			
			public static int[] AdsAttrs = new int[] {
			2130771971,
			2130771972,
			2130771973};
			public const int AdsAttrs_adSize = 0;
			public const int AdsAttrs_adSizes = 1;
			public const int AdsAttrs_adUnitId = 2;
			
			public static int[] AlertDialog = new int[] {
			16842994,
			2130772014,
			2130772015,
			2130772016,
			2130772017,
			2130772018};
			public const int AlertDialog_android_layout = 0;
			public const int AlertDialog_buttonPanelSideLayout = 1;
			public const int AlertDialog_listItemLayout = 5;
			public const int AlertDialog_listLayout = 2;
			public const int AlertDialog_multiChoiceItemLayout = 3;
			public const int AlertDialog_singleChoiceItemLayout = 4;
			
			public static int[] AppCompatTextView = new int[] {
			16842804,
			2130772019};
			public const int AppCompatTextView_android_textAppearance = 0;
			public const int AppCompatTextView_textAllCaps = 1;
			
			public static int[] CompoundButton = new int[] {
			16843015,
			2130772020,
			2130772021};
			public const int CompoundButton_android_button = 0;
			public const int CompoundButton_buttonTint = 1;
			public const int CompoundButton_buttonTintMode = 2;
			
			public static int[] DrawerArrowToggle = new int[] {
			2130772022,
			2130772023,
			2130772024,
			2130772025,
			2130772026,
			2130772027,
			2130772028,
			2130772029};
			public const int DrawerArrowToggle_arrowHeadLength = 4;
			public const int DrawerArrowToggle_arrowShaftLength = 5;
			public const int DrawerArrowToggle_barLength = 6;
			public const int DrawerArrowToggle_color = 0;
			public const int DrawerArrowToggle_drawableSize = 2;
			public const int DrawerArrowToggle_gapBetweenBars = 3;
			public const int DrawerArrowToggle_spinBars = 1;
			public const int DrawerArrowToggle_thickness = 7;
			
			public static int[] LinearLayoutCompat = new int[] {
			16842927,
			16842948,
			16843046,
			16843047,
			16843048,
			2130771994,
			2130772030,
			2130772031,
			2130772032};
			public const int LinearLayoutCompat_android_baselineAligned = 2;
			public const int LinearLayoutCompat_android_baselineAlignedChildIndex = 3;
			public const int LinearLayoutCompat_android_gravity = 0;
			public const int LinearLayoutCompat_android_orientation = 1;
			public const int LinearLayoutCompat_android_weightSum = 4;
			public const int LinearLayoutCompat_divider = 5;
			public const int LinearLayoutCompat_dividerPadding = 8;
			public const int LinearLayoutCompat_measureWithLargestChild = 6;
			public const int LinearLayoutCompat_showDividers = 7;

			public static int[] LinearLayoutCompat_Layout = new int[] {
			16842931,
			16842996,
			16842997,
			16843137};
			public const int LinearLayoutCompat_Layout_android_layout_gravity = 0;
			public const int LinearLayoutCompat_Layout_android_layout_height = 2;
			public const int LinearLayoutCompat_Layout_android_layout_weight = 3;
			public const int LinearLayoutCompat_Layout_android_layout_width = 1;
			
			public static int[] ListPopupWindow = new int[] {
			16843436,
			16843437};
			public const int ListPopupWindow_android_dropDownHorizontalOffset = 0;
			public const int ListPopupWindow_android_dropDownVerticalOffset = 1;
			
			public static int[] LoadingImageView = new int[] {
			2130771968,
			2130771969,
			2130771970};
			public const int LoadingImageView_circleCrop = 2;
			public const int LoadingImageView_imageAspectRatio = 1;
			public const int LoadingImageView_imageAspectRatioAdjust = 0;
			
			public static int[] MediaRouteButton = new int[] {
			16843071,
			16843072,
			2130771982};
			public const int MediaRouteButton_android_minHeight = 1;
			public const int MediaRouteButton_android_minWidth = 0;
			public const int MediaRouteButton_externalRouteEnabledDrawable = 2;
			
			public static int[] MenuGroup = new int[] {
			16842766,
			16842960,
			16843156,
			16843230,
			16843231,
			16843232};
			public const int MenuGroup_android_checkableBehavior = 5;
			public const int MenuGroup_android_enabled = 0;
			public const int MenuGroup_android_id = 1;
			public const int MenuGroup_android_menuCategory = 3;
			public const int MenuGroup_android_orderInCategory = 4;
			public const int MenuGroup_android_visible = 2;

			public static int[] MenuItem = new int[] {
			16842754,
			16842766,
			16842960,
			16843014,
			16843156,
			16843230,
			16843231,
			16843233,
			16843234,
			16843235,
			16843236,
			16843237,
			16843375,
			2130772033,
			2130772034,
			2130772035,
			2130772036};
			public const int MenuItem_actionLayout = 14;
			public const int MenuItem_actionProviderClass = 16;
			public const int MenuItem_actionViewClass = 15;
			public const int MenuItem_android_alphabeticShortcut = 9;
			public const int MenuItem_android_checkable = 11;
			public const int MenuItem_android_checked = 3;
			public const int MenuItem_android_enabled = 1;
			public const int MenuItem_android_icon = 0;
			public const int MenuItem_android_id = 2;
			public const int MenuItem_android_menuCategory = 5;
			public const int MenuItem_android_numericShortcut = 10;
			public const int MenuItem_android_onClick = 12;
			public const int MenuItem_android_orderInCategory = 6;
			public const int MenuItem_android_title = 7;
			public const int MenuItem_android_titleCondensed = 8;
			public const int MenuItem_android_visible = 4;
			public const int MenuItem_showAsAction = 13;
			
			public static int[] MenuView = new int[] {
			16842926,
			16843052,
			16843053,
			16843054,
			16843055,
			16843056,
			16843057,
			2130772037};
			public const int MenuView_android_headerBackground = 4;
			public const int MenuView_android_horizontalDivider = 2;
			public const int MenuView_android_itemBackground = 5;
			public const int MenuView_android_itemIconDisabledAlpha = 6;
			public const int MenuView_android_itemTextAppearance = 1;
			public const int MenuView_android_verticalDivider = 3;
			public const int MenuView_android_windowAnimationStyle = 0;
			public const int MenuView_preserveIconSpacing = 7;
			
			public static int[] PopupWindow = new int[] {
			16843126,
			2130772038};
			public const int PopupWindow_android_popupBackground = 0;
			public const int PopupWindow_overlapAnchor = 1;
			
			public static int[] PopupWindowBackgroundState = new int[] {
			2130772039};
			public const int PopupWindowBackgroundState_state_above_anchor = 0;
			
			public static int[] SearchView = new int[] {
			16842970,
			16843039,
			16843296,
			16843364,
			2130772040,
			2130772041,
			2130772042,
			2130772043,
			2130772044,
			2130772045,
			2130772046,
			2130772047,
			2130772048,
			2130772049,
			2130772050,
			2130772051,
			2130772052};
			public const int SearchView_android_focusable = 0;
			public const int SearchView_android_imeOptions = 3;
			public const int SearchView_android_inputType = 2;
			public const int SearchView_android_maxWidth = 1;
			public const int SearchView_closeIcon = 8;
			public const int SearchView_commitIcon = 13;
			public const int SearchView_defaultQueryHint = 7;
			public const int SearchView_goIcon = 9;
			public const int SearchView_iconifiedByDefault = 5;
			public const int SearchView_layout = 4;
			public const int SearchView_queryBackground = 15;
			public const int SearchView_queryHint = 6;
			public const int SearchView_searchHintIcon = 11;
			public const int SearchView_searchIcon = 10;
			public const int SearchView_submitBackground = 16;
			public const int SearchView_suggestionRowLayout = 14;
			public const int SearchView_voiceIcon = 12;
			
			public static int[] Spinner = new int[] {
			16843126,
			16843131,
			16843362,
			2130772010};
			public const int Spinner_android_dropDownWidth = 2;
			public const int Spinner_android_popupBackground = 0;
			public const int Spinner_android_prompt = 1;
			public const int Spinner_popupTheme = 3;

			public static int[] SwitchCompat = new int[] {
			16843044,
			16843045,
			16843074,
			2130772053,
			2130772054,
			2130772055,
			2130772056,
			2130772057,
			2130772058,
			2130772059};
			public const int SwitchCompat_android_textOff = 1;
			public const int SwitchCompat_android_textOn = 0;
			public const int SwitchCompat_android_thumb = 2;
			public const int SwitchCompat_showText = 9;
			public const int SwitchCompat_splitTrack = 8;
			public const int SwitchCompat_switchMinWidth = 6;
			public const int SwitchCompat_switchPadding = 7;
			public const int SwitchCompat_switchTextAppearance = 5;
			public const int SwitchCompat_thumbTextPadding = 4;
			public const int SwitchCompat_track = 3;

			public static int[] TextAppearance = new int[] {
			16842901,
			16842902,
			16842903,
			16842904,
			2130772019};
			public const int TextAppearance_android_textColor = 3;
			public const int TextAppearance_android_textSize = 0;
			public const int TextAppearance_android_textStyle = 2;
			public const int TextAppearance_android_typeface = 1;
			public const int TextAppearance_textAllCaps = 4;
			
			public static int[] Theme = new int[] {
			16842839,
			16842926,
			2130772060,
			2130772061,
			2130772062,
			2130772063,
			2130772064,
			2130772065,
			2130772066,
			2130772067,
			2130772068,
			2130772069,
			2130772070,
			2130772071,
			2130772072,
			2130772073,
			2130772074,
			2130772075,
			2130772076,
			2130772077,
			2130772078,
			2130772079,
			2130772080,
			2130772081,
			2130772082,
			2130772083,
			2130772084,
			2130772085,
			2130772086,
			2130772087,
			2130772088,
			2130772089,
			2130772090,
			2130772091,
			2130772092,
			2130772093,
			2130772094,
			2130772095,
			2130772096,
			2130772097,
			2130772098,
			2130772099,
			2130772100,
			2130772101,
			2130772102,
			2130772103,
			2130772104,
			2130772105,
			2130772106,
			2130772107,
			2130772108,
			2130772109,
			2130772110,
			2130772111,
			2130772112,
			2130772113,
			2130772114,
			2130772115,
			2130772116,
			2130772117,
			2130772118,
			2130772119,
			2130772120,
			2130772121,
			2130772122,
			2130772123,
			2130772124,
			2130772125,
			2130772126,
			2130772127,
			2130772128,
			2130772129,
			2130772130,
			2130772131,
			2130772132,
			2130772133,
			2130772134,
			2130772135,
			2130772136,
			2130772137,
			2130772138,
			2130772139,
			2130772140,
			2130772141,
			2130772142,
			2130772143,
			2130772144,
			2130772145,
			2130772146,
			2130772147,
			2130772148,
			2130772149,
			2130772150,
			2130772151,
			2130772152,
			2130772153,
			2130772154,
			2130772155,
			2130772156,
			2130772157,
			2130772158,
			2130772159,
			2130772160,
			2130772161,
			2130772162,
			2130772163,
			2130772164,
			2130772165};
			public const int Theme_actionBarDivider = 23;
			public const int Theme_actionBarItemBackground = 24;
			public const int Theme_actionBarPopupTheme = 17;
			public const int Theme_actionBarSize = 22;
			public const int Theme_actionBarSplitStyle = 19;
			public const int Theme_actionBarStyle = 18;
			public const int Theme_actionBarTabBarStyle = 13;
			public const int Theme_actionBarTabStyle = 12;
			public const int Theme_actionBarTabTextStyle = 14;
			public const int Theme_actionBarTheme = 20;
			public const int Theme_actionBarWidgetTheme = 21;
			public const int Theme_actionButtonStyle = 49;
			public const int Theme_actionDropDownStyle = 45;
			public const int Theme_actionMenuTextAppearance = 25;
			public const int Theme_actionMenuTextColor = 26;
			public const int Theme_actionModeBackground = 29;
			public const int Theme_actionModeCloseButtonStyle = 28;
			public const int Theme_actionModeCloseDrawable = 31;
			public const int Theme_actionModeCopyDrawable = 33;
			public const int Theme_actionModeCutDrawable = 32;
			public const int Theme_actionModeFindDrawable = 37;
			public const int Theme_actionModePasteDrawable = 34;
			public const int Theme_actionModePopupWindowStyle = 39;
			public const int Theme_actionModeSelectAllDrawable = 35;
			public const int Theme_actionModeShareDrawable = 36;
			public const int Theme_actionModeSplitBackground = 30;
			public const int Theme_actionModeStyle = 27;
			public const int Theme_actionModeWebSearchDrawable = 38;
			public const int Theme_actionOverflowButtonStyle = 15;
			public const int Theme_actionOverflowMenuStyle = 16;
			public const int Theme_activityChooserViewStyle = 57;
			public const int Theme_alertDialogButtonGroupStyle = 91;
			public const int Theme_alertDialogCenterButtons = 92;
			public const int Theme_alertDialogStyle = 90;
			public const int Theme_alertDialogTheme = 93;
			public const int Theme_android_windowAnimationStyle = 1;
			public const int Theme_android_windowIsFloating = 0;
			public const int Theme_autoCompleteTextViewStyle = 98;
			public const int Theme_borderlessButtonStyle = 54;
			public const int Theme_buttonBarButtonStyle = 51;
			public const int Theme_buttonBarNegativeButtonStyle = 96;
			public const int Theme_buttonBarNeutralButtonStyle = 97;
			public const int Theme_buttonBarPositiveButtonStyle = 95;
			public const int Theme_buttonBarStyle = 50;
			public const int Theme_buttonStyle = 99;
			public const int Theme_buttonStyleSmall = 100;
			public const int Theme_checkboxStyle = 101;
			public const int Theme_checkedTextViewStyle = 102;
			public const int Theme_colorAccent = 83;
			public const int Theme_colorButtonNormal = 87;
			public const int Theme_colorControlActivated = 85;
			public const int Theme_colorControlHighlight = 86;
			public const int Theme_colorControlNormal = 84;
			public const int Theme_colorPrimary = 81;
			public const int Theme_colorPrimaryDark = 82;
			public const int Theme_colorSwitchThumbNormal = 88;
			public const int Theme_controlBackground = 89;
			public const int Theme_dialogPreferredPadding = 43;
			public const int Theme_dialogTheme = 42;
			public const int Theme_dividerHorizontal = 56;
			public const int Theme_dividerVertical = 55;
			public const int Theme_dropDownListViewStyle = 73;
			public const int Theme_dropdownListPreferredItemHeight = 46;
			public const int Theme_editTextBackground = 63;
			public const int Theme_editTextColor = 62;
			public const int Theme_editTextStyle = 103;
			public const int Theme_homeAsUpIndicator = 48;
			public const int Theme_listChoiceBackgroundIndicator = 80;
			public const int Theme_listDividerAlertDialog = 44;
			public const int Theme_listPopupWindowStyle = 74;
			public const int Theme_listPreferredItemHeight = 68;
			public const int Theme_listPreferredItemHeightLarge = 70;
			public const int Theme_listPreferredItemHeightSmall = 69;
			public const int Theme_listPreferredItemPaddingLeft = 71;
			public const int Theme_listPreferredItemPaddingRight = 72;
			public const int Theme_panelBackground = 77;
			public const int Theme_panelMenuListTheme = 79;
			public const int Theme_panelMenuListWidth = 78;
			public const int Theme_popupMenuStyle = 60;
			public const int Theme_popupWindowStyle = 61;
			public const int Theme_radioButtonStyle = 104;
			public const int Theme_ratingBarStyle = 105;
			public const int Theme_searchViewStyle = 67;
			public const int Theme_selectableItemBackground = 52;
			public const int Theme_selectableItemBackgroundBorderless = 53;
			public const int Theme_spinnerDropDownItemStyle = 47;
			public const int Theme_spinnerStyle = 106;
			public const int Theme_switchStyle = 107;
			public const int Theme_textAppearanceLargePopupMenu = 40;
			public const int Theme_textAppearanceListItem = 75;
			public const int Theme_textAppearanceListItemSmall = 76;
			public const int Theme_textAppearanceSearchResultSubtitle = 65;
			public const int Theme_textAppearanceSearchResultTitle = 64;
			public const int Theme_textAppearanceSmallPopupMenu = 41;
			public const int Theme_textColorAlertDialogListItem = 94;
			public const int Theme_textColorSearchUrl = 66;
			public const int Theme_toolbarNavigationButtonStyle = 59;
			public const int Theme_toolbarStyle = 58;
			public const int Theme_windowActionBar = 2;
			public const int Theme_windowActionBarOverlay = 4;
			public const int Theme_windowActionModeOverlay = 5;
			public const int Theme_windowFixedHeightMajor = 9;
			public const int Theme_windowFixedHeightMinor = 7;
			public const int Theme_windowFixedWidthMajor = 6;
			public const int Theme_windowFixedWidthMinor = 8;
			public const int Theme_windowMinWidthMajor = 10;
			public const int Theme_windowMinWidthMinor = 11;
			public const int Theme_windowNoTitle = 3;

			public static int[] Toolbar = new int[] {
			16842927,
			16843072,
			2130771986,
			2130771989,
			2130771993,
			2130772005,
			2130772006,
			2130772007,
			2130772008,
			2130772010,
			2130772166,
			2130772167,
			2130772168,
			2130772169,
			2130772170,
			2130772171,
			2130772172,
			2130772173,
			2130772174,
			2130772175,
			2130772176,
			2130772177,
			2130772178,
			2130772179,
			2130772180};
			public const int Toolbar_android_gravity = 0;
			public const int Toolbar_android_minHeight = 1;
			public const int Toolbar_collapseContentDescription = 19;
			public const int Toolbar_collapseIcon = 18;
			public const int Toolbar_contentInsetEnd = 6;
			public const int Toolbar_contentInsetLeft = 7;
			public const int Toolbar_contentInsetRight = 8;
			public const int Toolbar_contentInsetStart = 5;
			public const int Toolbar_logo = 4;
			public const int Toolbar_logoDescription = 22;
			public const int Toolbar_maxButtonHeight = 17;
			public const int Toolbar_navigationContentDescription = 21;
			public const int Toolbar_navigationIcon = 20;
			public const int Toolbar_popupTheme = 9;
			public const int Toolbar_subtitle = 3;
			public const int Toolbar_subtitleTextAppearance = 11;
			public const int Toolbar_subtitleTextColor = 24;
			public const int Toolbar_title = 2;
			public const int Toolbar_titleMarginBottom = 16;
			public const int Toolbar_titleMarginEnd = 14;
			public const int Toolbar_titleMarginStart = 13;
			public const int Toolbar_titleMarginTop = 15;
			public const int Toolbar_titleMargins = 12;
			public const int Toolbar_titleTextAppearance = 10;
			public const int Toolbar_titleTextColor = 23;

			public static int[] View = new int[] {
			16842752,
			16842970,
			2130772181,
			2130772182,
			2130772183};
			public const int View_android_focusable = 1;
			public const int View_android_theme = 0;
			public const int View_paddingEnd = 3;
			public const int View_paddingStart = 2;
			public const int View_theme = 4;
			
			public static int[] ViewBackgroundHelper = new int[] {
			16842964,
			2130772184,
			2130772185};
			public const int ViewBackgroundHelper_android_background = 0;
			public const int ViewBackgroundHelper_backgroundTint = 1;
			public const int ViewBackgroundHelper_backgroundTintMode = 2;

			public static int[] ViewStubCompat = new int[] {
			16842960,
			16842994,
			16842995};
			public const int ViewStubCompat_android_id = 0;
			public const int ViewStubCompat_android_inflatedId = 2;
			public const int ViewStubCompat_android_layout = 1;
			
			static Styleable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable()
			{
			}
		}
	}
}
#pragma warning restore 1591
