#pragma warning disable 1591

namespace SoulcraftArena {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public partial class Resource {
        
        public Resource() {
            // Avoid "unused constructor" warnings
        }
        
        public partial class Animation {
            
            // aapt resource value: 0x7f040000
            public const int abc_fade_in = 2130968576;
            
            // aapt resource value: 0x7f040001
            public const int abc_fade_out = 2130968577;
            
            // aapt resource value: 0x7f040002
            public const int abc_grow_fade_in_from_bottom = 2130968578;
            
            // aapt resource value: 0x7f040003
            public const int abc_popup_enter = 2130968579;
            
            // aapt resource value: 0x7f040004
            public const int abc_popup_exit = 2130968580;
            
            // aapt resource value: 0x7f040005
            public const int abc_shrink_fade_out_from_bottom = 2130968581;
            
            // aapt resource value: 0x7f040006
            public const int abc_slide_in_bottom = 2130968582;
            
            // aapt resource value: 0x7f040007
            public const int abc_slide_in_top = 2130968583;
            
            // aapt resource value: 0x7f040008
            public const int abc_slide_out_bottom = 2130968584;
            
            // aapt resource value: 0x7f040009
            public const int abc_slide_out_top = 2130968585;
            
            // aapt resource value: 0x7f04000a
            public const int enter_left = 2130968586;
            
            // aapt resource value: 0x7f04000b
            public const int enter_right = 2130968587;
            
            // aapt resource value: 0x7f04000c
            public const int exit_left = 2130968588;
            
            // aapt resource value: 0x7f04000d
            public const int exit_right = 2130968589;
            
            static Animation() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Animation() {
            }
        }
        
        public partial class Attribute {
            
            // aapt resource value: 0x7f010071
            public const int actionBarDivider = 2130772081;
            
            // aapt resource value: 0x7f010072
            public const int actionBarItemBackground = 2130772082;
            
            // aapt resource value: 0x7f01006b
            public const int actionBarPopupTheme = 2130772075;
            
            // aapt resource value: 0x7f010070
            public const int actionBarSize = 2130772080;
            
            // aapt resource value: 0x7f01006d
            public const int actionBarSplitStyle = 2130772077;
            
            // aapt resource value: 0x7f01006c
            public const int actionBarStyle = 2130772076;
            
            // aapt resource value: 0x7f010067
            public const int actionBarTabBarStyle = 2130772071;
            
            // aapt resource value: 0x7f010066
            public const int actionBarTabStyle = 2130772070;
            
            // aapt resource value: 0x7f010068
            public const int actionBarTabTextStyle = 2130772072;
            
            // aapt resource value: 0x7f01006e
            public const int actionBarTheme = 2130772078;
            
            // aapt resource value: 0x7f01006f
            public const int actionBarWidgetTheme = 2130772079;
            
            // aapt resource value: 0x7f01008b
            public const int actionButtonStyle = 2130772107;
            
            // aapt resource value: 0x7f010087
            public const int actionDropDownStyle = 2130772103;
            
            // aapt resource value: 0x7f010042
            public const int actionLayout = 2130772034;
            
            // aapt resource value: 0x7f010073
            public const int actionMenuTextAppearance = 2130772083;
            
            // aapt resource value: 0x7f010074
            public const int actionMenuTextColor = 2130772084;
            
            // aapt resource value: 0x7f010077
            public const int actionModeBackground = 2130772087;
            
            // aapt resource value: 0x7f010076
            public const int actionModeCloseButtonStyle = 2130772086;
            
            // aapt resource value: 0x7f010079
            public const int actionModeCloseDrawable = 2130772089;
            
            // aapt resource value: 0x7f01007b
            public const int actionModeCopyDrawable = 2130772091;
            
            // aapt resource value: 0x7f01007a
            public const int actionModeCutDrawable = 2130772090;
            
            // aapt resource value: 0x7f01007f
            public const int actionModeFindDrawable = 2130772095;
            
            // aapt resource value: 0x7f01007c
            public const int actionModePasteDrawable = 2130772092;
            
            // aapt resource value: 0x7f010081
            public const int actionModePopupWindowStyle = 2130772097;
            
            // aapt resource value: 0x7f01007d
            public const int actionModeSelectAllDrawable = 2130772093;
            
            // aapt resource value: 0x7f01007e
            public const int actionModeShareDrawable = 2130772094;
            
            // aapt resource value: 0x7f010078
            public const int actionModeSplitBackground = 2130772088;
            
            // aapt resource value: 0x7f010075
            public const int actionModeStyle = 2130772085;
            
            // aapt resource value: 0x7f010080
            public const int actionModeWebSearchDrawable = 2130772096;
            
            // aapt resource value: 0x7f010069
            public const int actionOverflowButtonStyle = 2130772073;
            
            // aapt resource value: 0x7f01006a
            public const int actionOverflowMenuStyle = 2130772074;
            
            // aapt resource value: 0x7f010044
            public const int actionProviderClass = 2130772036;
            
            // aapt resource value: 0x7f010043
            public const int actionViewClass = 2130772035;
            
            // aapt resource value: 0x7f010093
            public const int activityChooserViewStyle = 2130772115;
            
            // aapt resource value: 0x7f010003
            public const int adSize = 2130771971;
            
            // aapt resource value: 0x7f010004
            public const int adSizes = 2130771972;
            
            // aapt resource value: 0x7f010005
            public const int adUnitId = 2130771973;
            
            // aapt resource value: 0x7f0100b5
            public const int alertDialogButtonGroupStyle = 2130772149;
            
            // aapt resource value: 0x7f0100b6
            public const int alertDialogCenterButtons = 2130772150;
            
            // aapt resource value: 0x7f0100b4
            public const int alertDialogStyle = 2130772148;
            
            // aapt resource value: 0x7f0100b7
            public const int alertDialogTheme = 2130772151;
            
            // aapt resource value: 0x7f01003a
            public const int arrowHeadLength = 2130772026;
            
            // aapt resource value: 0x7f01003b
            public const int arrowShaftLength = 2130772027;
            
            // aapt resource value: 0x7f0100bc
            public const int autoCompleteTextViewStyle = 2130772156;
            
            // aapt resource value: 0x7f01001b
            public const int background = 2130771995;
            
            // aapt resource value: 0x7f01001d
            public const int backgroundSplit = 2130771997;
            
            // aapt resource value: 0x7f01001c
            public const int backgroundStacked = 2130771996;
            
            // aapt resource value: 0x7f0100d8
            public const int backgroundTint = 2130772184;
            
            // aapt resource value: 0x7f0100d9
            public const int backgroundTintMode = 2130772185;
            
            // aapt resource value: 0x7f01003c
            public const int barLength = 2130772028;
            
            // aapt resource value: 0x7f010090
            public const int borderlessButtonStyle = 2130772112;
            
            // aapt resource value: 0x7f01008d
            public const int buttonBarButtonStyle = 2130772109;
            
            // aapt resource value: 0x7f0100ba
            public const int buttonBarNegativeButtonStyle = 2130772154;
            
            // aapt resource value: 0x7f0100bb
            public const int buttonBarNeutralButtonStyle = 2130772155;
            
            // aapt resource value: 0x7f0100b9
            public const int buttonBarPositiveButtonStyle = 2130772153;
            
            // aapt resource value: 0x7f01008c
            public const int buttonBarStyle = 2130772108;
            
            // aapt resource value: 0x7f01002e
            public const int buttonPanelSideLayout = 2130772014;
            
            // aapt resource value: 0x7f0100bd
            public const int buttonStyle = 2130772157;
            
            // aapt resource value: 0x7f0100be
            public const int buttonStyleSmall = 2130772158;
            
            // aapt resource value: 0x7f010034
            public const int buttonTint = 2130772020;
            
            // aapt resource value: 0x7f010035
            public const int buttonTintMode = 2130772021;
            
            // aapt resource value: 0x7f0100bf
            public const int checkboxStyle = 2130772159;
            
            // aapt resource value: 0x7f0100c0
            public const int checkedTextViewStyle = 2130772160;
            
            // aapt resource value: 0x7f010002
            public const int circleCrop = 2130771970;
            
            // aapt resource value: 0x7f01004c
            public const int closeIcon = 2130772044;
            
            // aapt resource value: 0x7f01002b
            public const int closeItemLayout = 2130772011;
            
            // aapt resource value: 0x7f0100cf
            public const int collapseContentDescription = 2130772175;
            
            // aapt resource value: 0x7f0100ce
            public const int collapseIcon = 2130772174;
            
            // aapt resource value: 0x7f010036
            public const int color = 2130772022;
            
            // aapt resource value: 0x7f0100ad
            public const int colorAccent = 2130772141;
            
            // aapt resource value: 0x7f0100b1
            public const int colorButtonNormal = 2130772145;
            
            // aapt resource value: 0x7f0100af
            public const int colorControlActivated = 2130772143;
            
            // aapt resource value: 0x7f0100b0
            public const int colorControlHighlight = 2130772144;
            
            // aapt resource value: 0x7f0100ae
            public const int colorControlNormal = 2130772142;
            
            // aapt resource value: 0x7f0100ab
            public const int colorPrimary = 2130772139;
            
            // aapt resource value: 0x7f0100ac
            public const int colorPrimaryDark = 2130772140;
            
            // aapt resource value: 0x7f0100b2
            public const int colorSwitchThumbNormal = 2130772146;
            
            // aapt resource value: 0x7f010051
            public const int commitIcon = 2130772049;
            
            // aapt resource value: 0x7f010026
            public const int contentInsetEnd = 2130772006;
            
            // aapt resource value: 0x7f010027
            public const int contentInsetLeft = 2130772007;
            
            // aapt resource value: 0x7f010028
            public const int contentInsetRight = 2130772008;
            
            // aapt resource value: 0x7f010025
            public const int contentInsetStart = 2130772005;
            
            // aapt resource value: 0x7f0100b3
            public const int controlBackground = 2130772147;
            
            // aapt resource value: 0x7f01001e
            public const int customNavigationLayout = 2130771998;
            
            // aapt resource value: 0x7f01004b
            public const int defaultQueryHint = 2130772043;
            
            // aapt resource value: 0x7f010085
            public const int dialogPreferredPadding = 2130772101;
            
            // aapt resource value: 0x7f010084
            public const int dialogTheme = 2130772100;
            
            // aapt resource value: 0x7f010014
            public const int displayOptions = 2130771988;
            
            // aapt resource value: 0x7f01001a
            public const int divider = 2130771994;
            
            // aapt resource value: 0x7f010092
            public const int dividerHorizontal = 2130772114;
            
            // aapt resource value: 0x7f010040
            public const int dividerPadding = 2130772032;
            
            // aapt resource value: 0x7f010091
            public const int dividerVertical = 2130772113;
            
            // aapt resource value: 0x7f010038
            public const int drawableSize = 2130772024;
            
            // aapt resource value: 0x7f01000f
            public const int drawerArrowStyle = 2130771983;
            
            // aapt resource value: 0x7f0100a3
            public const int dropDownListViewStyle = 2130772131;
            
            // aapt resource value: 0x7f010088
            public const int dropdownListPreferredItemHeight = 2130772104;
            
            // aapt resource value: 0x7f010099
            public const int editTextBackground = 2130772121;
            
            // aapt resource value: 0x7f010098
            public const int editTextColor = 2130772120;
            
            // aapt resource value: 0x7f0100c1
            public const int editTextStyle = 2130772161;
            
            // aapt resource value: 0x7f010029
            public const int elevation = 2130772009;
            
            // aapt resource value: 0x7f01002d
            public const int expandActivityOverflowButtonDrawable = 2130772013;
            
            // aapt resource value: 0x7f01000e
            public const int externalRouteEnabledDrawable = 2130771982;
            
            // aapt resource value: 0x7f010039
            public const int gapBetweenBars = 2130772025;
            
            // aapt resource value: 0x7f01004d
            public const int goIcon = 2130772045;
            
            // aapt resource value: 0x7f010010
            public const int height = 2130771984;
            
            // aapt resource value: 0x7f010024
            public const int hideOnContentScroll = 2130772004;
            
            // aapt resource value: 0x7f01008a
            public const int homeAsUpIndicator = 2130772106;
            
            // aapt resource value: 0x7f01001f
            public const int homeLayout = 2130771999;
            
            // aapt resource value: 0x7f010018
            public const int icon = 2130771992;
            
            // aapt resource value: 0x7f010049
            public const int iconifiedByDefault = 2130772041;
            
            // aapt resource value: 0x7f010001
            public const int imageAspectRatio = 2130771969;
            
            // aapt resource value: 0x7f010000
            public const int imageAspectRatioAdjust = 2130771968;
            
            // aapt resource value: 0x7f010021
            public const int indeterminateProgressStyle = 2130772001;
            
            // aapt resource value: 0x7f01002c
            public const int initialActivityCount = 2130772012;
            
            // aapt resource value: 0x7f010011
            public const int isLightTheme = 2130771985;
            
            // aapt resource value: 0x7f010023
            public const int itemPadding = 2130772003;
            
            // aapt resource value: 0x7f010048
            public const int layout = 2130772040;
            
            // aapt resource value: 0x7f0100aa
            public const int listChoiceBackgroundIndicator = 2130772138;
            
            // aapt resource value: 0x7f010086
            public const int listDividerAlertDialog = 2130772102;
            
            // aapt resource value: 0x7f010032
            public const int listItemLayout = 2130772018;
            
            // aapt resource value: 0x7f01002f
            public const int listLayout = 2130772015;
            
            // aapt resource value: 0x7f0100a4
            public const int listPopupWindowStyle = 2130772132;
            
            // aapt resource value: 0x7f01009e
            public const int listPreferredItemHeight = 2130772126;
            
            // aapt resource value: 0x7f0100a0
            public const int listPreferredItemHeightLarge = 2130772128;
            
            // aapt resource value: 0x7f01009f
            public const int listPreferredItemHeightSmall = 2130772127;
            
            // aapt resource value: 0x7f0100a1
            public const int listPreferredItemPaddingLeft = 2130772129;
            
            // aapt resource value: 0x7f0100a2
            public const int listPreferredItemPaddingRight = 2130772130;
            
            // aapt resource value: 0x7f010019
            public const int logo = 2130771993;
            
            // aapt resource value: 0x7f0100d2
            public const int logoDescription = 2130772178;
            
            // aapt resource value: 0x7f0100cd
            public const int maxButtonHeight = 2130772173;
            
            // aapt resource value: 0x7f01003e
            public const int measureWithLargestChild = 2130772030;
            
            // aapt resource value: 0x7f010006
            public const int mediaRouteButtonStyle = 2130771974;
            
            // aapt resource value: 0x7f010007
            public const int mediaRouteCastDrawable = 2130771975;
            
            // aapt resource value: 0x7f010008
            public const int mediaRouteConnectingDrawable = 2130771976;
            
            // aapt resource value: 0x7f010009
            public const int mediaRouteOffDrawable = 2130771977;
            
            // aapt resource value: 0x7f01000a
            public const int mediaRouteOnDrawable = 2130771978;
            
            // aapt resource value: 0x7f01000b
            public const int mediaRoutePauseDrawable = 2130771979;
            
            // aapt resource value: 0x7f01000c
            public const int mediaRoutePlayDrawable = 2130771980;
            
            // aapt resource value: 0x7f01000d
            public const int mediaRouteSettingsDrawable = 2130771981;
            
            // aapt resource value: 0x7f010030
            public const int multiChoiceItemLayout = 2130772016;
            
            // aapt resource value: 0x7f0100d1
            public const int navigationContentDescription = 2130772177;
            
            // aapt resource value: 0x7f0100d0
            public const int navigationIcon = 2130772176;
            
            // aapt resource value: 0x7f010013
            public const int navigationMode = 2130771987;
            
            // aapt resource value: 0x7f010046
            public const int overlapAnchor = 2130772038;
            
            // aapt resource value: 0x7f0100d6
            public const int paddingEnd = 2130772182;
            
            // aapt resource value: 0x7f0100d5
            public const int paddingStart = 2130772181;
            
            // aapt resource value: 0x7f0100a7
            public const int panelBackground = 2130772135;
            
            // aapt resource value: 0x7f0100a9
            public const int panelMenuListTheme = 2130772137;
            
            // aapt resource value: 0x7f0100a8
            public const int panelMenuListWidth = 2130772136;
            
            // aapt resource value: 0x7f010096
            public const int popupMenuStyle = 2130772118;
            
            // aapt resource value: 0x7f01002a
            public const int popupTheme = 2130772010;
            
            // aapt resource value: 0x7f010097
            public const int popupWindowStyle = 2130772119;
            
            // aapt resource value: 0x7f010045
            public const int preserveIconSpacing = 2130772037;
            
            // aapt resource value: 0x7f010022
            public const int progressBarPadding = 2130772002;
            
            // aapt resource value: 0x7f010020
            public const int progressBarStyle = 2130772000;
            
            // aapt resource value: 0x7f010053
            public const int queryBackground = 2130772051;
            
            // aapt resource value: 0x7f01004a
            public const int queryHint = 2130772042;
            
            // aapt resource value: 0x7f0100c2
            public const int radioButtonStyle = 2130772162;
            
            // aapt resource value: 0x7f0100c3
            public const int ratingBarStyle = 2130772163;
            
            // aapt resource value: 0x7f01004f
            public const int searchHintIcon = 2130772047;
            
            // aapt resource value: 0x7f01004e
            public const int searchIcon = 2130772046;
            
            // aapt resource value: 0x7f01009d
            public const int searchViewStyle = 2130772125;
            
            // aapt resource value: 0x7f01008e
            public const int selectableItemBackground = 2130772110;
            
            // aapt resource value: 0x7f01008f
            public const int selectableItemBackgroundBorderless = 2130772111;
            
            // aapt resource value: 0x7f010041
            public const int showAsAction = 2130772033;
            
            // aapt resource value: 0x7f01003f
            public const int showDividers = 2130772031;
            
            // aapt resource value: 0x7f01005b
            public const int showText = 2130772059;
            
            // aapt resource value: 0x7f010031
            public const int singleChoiceItemLayout = 2130772017;
            
            // aapt resource value: 0x7f010037
            public const int spinBars = 2130772023;
            
            // aapt resource value: 0x7f010089
            public const int spinnerDropDownItemStyle = 2130772105;
            
            // aapt resource value: 0x7f0100c4
            public const int spinnerStyle = 2130772164;
            
            // aapt resource value: 0x7f01005a
            public const int splitTrack = 2130772058;
            
            // aapt resource value: 0x7f010047
            public const int state_above_anchor = 2130772039;
            
            // aapt resource value: 0x7f010054
            public const int submitBackground = 2130772052;
            
            // aapt resource value: 0x7f010015
            public const int subtitle = 2130771989;
            
            // aapt resource value: 0x7f0100c7
            public const int subtitleTextAppearance = 2130772167;
            
            // aapt resource value: 0x7f0100d4
            public const int subtitleTextColor = 2130772180;
            
            // aapt resource value: 0x7f010017
            public const int subtitleTextStyle = 2130771991;
            
            // aapt resource value: 0x7f010052
            public const int suggestionRowLayout = 2130772050;
            
            // aapt resource value: 0x7f010058
            public const int switchMinWidth = 2130772056;
            
            // aapt resource value: 0x7f010059
            public const int switchPadding = 2130772057;
            
            // aapt resource value: 0x7f0100c5
            public const int switchStyle = 2130772165;
            
            // aapt resource value: 0x7f010057
            public const int switchTextAppearance = 2130772055;
            
            // aapt resource value: 0x7f010033
            public const int textAllCaps = 2130772019;
            
            // aapt resource value: 0x7f010082
            public const int textAppearanceLargePopupMenu = 2130772098;
            
            // aapt resource value: 0x7f0100a5
            public const int textAppearanceListItem = 2130772133;
            
            // aapt resource value: 0x7f0100a6
            public const int textAppearanceListItemSmall = 2130772134;
            
            // aapt resource value: 0x7f01009b
            public const int textAppearanceSearchResultSubtitle = 2130772123;
            
            // aapt resource value: 0x7f01009a
            public const int textAppearanceSearchResultTitle = 2130772122;
            
            // aapt resource value: 0x7f010083
            public const int textAppearanceSmallPopupMenu = 2130772099;
            
            // aapt resource value: 0x7f0100b8
            public const int textColorAlertDialogListItem = 2130772152;
            
            // aapt resource value: 0x7f01009c
            public const int textColorSearchUrl = 2130772124;
            
            // aapt resource value: 0x7f0100d7
            public const int theme = 2130772183;
            
            // aapt resource value: 0x7f01003d
            public const int thickness = 2130772029;
            
            // aapt resource value: 0x7f010056
            public const int thumbTextPadding = 2130772054;
            
            // aapt resource value: 0x7f010012
            public const int title = 2130771986;
            
            // aapt resource value: 0x7f0100cc
            public const int titleMarginBottom = 2130772172;
            
            // aapt resource value: 0x7f0100ca
            public const int titleMarginEnd = 2130772170;
            
            // aapt resource value: 0x7f0100c9
            public const int titleMarginStart = 2130772169;
            
            // aapt resource value: 0x7f0100cb
            public const int titleMarginTop = 2130772171;
            
            // aapt resource value: 0x7f0100c8
            public const int titleMargins = 2130772168;
            
            // aapt resource value: 0x7f0100c6
            public const int titleTextAppearance = 2130772166;
            
            // aapt resource value: 0x7f0100d3
            public const int titleTextColor = 2130772179;
            
            // aapt resource value: 0x7f010016
            public const int titleTextStyle = 2130771990;
            
            // aapt resource value: 0x7f010095
            public const int toolbarNavigationButtonStyle = 2130772117;
            
            // aapt resource value: 0x7f010094
            public const int toolbarStyle = 2130772116;
            
            // aapt resource value: 0x7f010055
            public const int track = 2130772053;
            
            // aapt resource value: 0x7f010050
            public const int voiceIcon = 2130772048;
            
            // aapt resource value: 0x7f01005c
            public const int windowActionBar = 2130772060;
            
            // aapt resource value: 0x7f01005e
            public const int windowActionBarOverlay = 2130772062;
            
            // aapt resource value: 0x7f01005f
            public const int windowActionModeOverlay = 2130772063;
            
            // aapt resource value: 0x7f010063
            public const int windowFixedHeightMajor = 2130772067;
            
            // aapt resource value: 0x7f010061
            public const int windowFixedHeightMinor = 2130772065;
            
            // aapt resource value: 0x7f010060
            public const int windowFixedWidthMajor = 2130772064;
            
            // aapt resource value: 0x7f010062
            public const int windowFixedWidthMinor = 2130772066;
            
            // aapt resource value: 0x7f010064
            public const int windowMinWidthMajor = 2130772068;
            
            // aapt resource value: 0x7f010065
            public const int windowMinWidthMinor = 2130772069;
            
            // aapt resource value: 0x7f01005d
            public const int windowNoTitle = 2130772061;
            
            static Attribute() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Attribute() {
            }
        }
        
        public partial class Boolean {
            
            // aapt resource value: 0x7f0c0002
            public const int abc_action_bar_embed_tabs = 2131492866;
            
            // aapt resource value: 0x7f0c0000
            public const int abc_action_bar_embed_tabs_pre_jb = 2131492864;
            
            // aapt resource value: 0x7f0c0003
            public const int abc_action_bar_expanded_action_views_exclusive = 2131492867;
            
            // aapt resource value: 0x7f0c0004
            public const int abc_config_actionMenuItemAllCaps = 2131492868;
            
            // aapt resource value: 0x7f0c0001
            public const int abc_config_allowActionMenuItemTextWithIcon = 2131492865;
            
            // aapt resource value: 0x7f0c0005
            public const int abc_config_closeDialogWhenTouchOutside = 2131492869;
            
            // aapt resource value: 0x7f0c0006
            public const int abc_config_showMenuShortcutsWhenKeyboardPresent = 2131492870;
            
            static Boolean() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Boolean() {
            }
        }
        
        public partial class Color {
            
            // aapt resource value: 0x7f080044
            public const int abc_background_cache_hint_selector_material_dark = 2131230788;
            
            // aapt resource value: 0x7f080045
            public const int abc_background_cache_hint_selector_material_light = 2131230789;
            
            // aapt resource value: 0x7f080046
            public const int abc_color_highlight_material = 2131230790;
            
            // aapt resource value: 0x7f08000a
            public const int abc_input_method_navigation_guard = 2131230730;
            
            // aapt resource value: 0x7f080047
            public const int abc_primary_text_disable_only_material_dark = 2131230791;
            
            // aapt resource value: 0x7f080048
            public const int abc_primary_text_disable_only_material_light = 2131230792;
            
            // aapt resource value: 0x7f080049
            public const int abc_primary_text_material_dark = 2131230793;
            
            // aapt resource value: 0x7f08004a
            public const int abc_primary_text_material_light = 2131230794;
            
            // aapt resource value: 0x7f08004b
            public const int abc_search_url_text = 2131230795;
            
            // aapt resource value: 0x7f08000b
            public const int abc_search_url_text_normal = 2131230731;
            
            // aapt resource value: 0x7f08000c
            public const int abc_search_url_text_pressed = 2131230732;
            
            // aapt resource value: 0x7f08000d
            public const int abc_search_url_text_selected = 2131230733;
            
            // aapt resource value: 0x7f08004c
            public const int abc_secondary_text_material_dark = 2131230796;
            
            // aapt resource value: 0x7f08004d
            public const int abc_secondary_text_material_light = 2131230797;
            
            // aapt resource value: 0x7f08000e
            public const int accent_material_dark = 2131230734;
            
            // aapt resource value: 0x7f08000f
            public const int accent_material_light = 2131230735;
            
            // aapt resource value: 0x7f080010
            public const int background_floating_material_dark = 2131230736;
            
            // aapt resource value: 0x7f080011
            public const int background_floating_material_light = 2131230737;
            
            // aapt resource value: 0x7f080012
            public const int background_material_dark = 2131230738;
            
            // aapt resource value: 0x7f080013
            public const int background_material_light = 2131230739;
            
            // aapt resource value: 0x7f080014
            public const int bright_foreground_disabled_material_dark = 2131230740;
            
            // aapt resource value: 0x7f080015
            public const int bright_foreground_disabled_material_light = 2131230741;
            
            // aapt resource value: 0x7f080016
            public const int bright_foreground_inverse_material_dark = 2131230742;
            
            // aapt resource value: 0x7f080017
            public const int bright_foreground_inverse_material_light = 2131230743;
            
            // aapt resource value: 0x7f080018
            public const int bright_foreground_material_dark = 2131230744;
            
            // aapt resource value: 0x7f080019
            public const int bright_foreground_material_light = 2131230745;
            
            // aapt resource value: 0x7f08001a
            public const int button_material_dark = 2131230746;
            
            // aapt resource value: 0x7f08001b
            public const int button_material_light = 2131230747;
            
            // aapt resource value: 0x7f080009
            public const int common_action_bar_splitter = 2131230729;
            
            // aapt resource value: 0x7f080000
            public const int common_signin_btn_dark_text_default = 2131230720;
            
            // aapt resource value: 0x7f080002
            public const int common_signin_btn_dark_text_disabled = 2131230722;
            
            // aapt resource value: 0x7f080003
            public const int common_signin_btn_dark_text_focused = 2131230723;
            
            // aapt resource value: 0x7f080001
            public const int common_signin_btn_dark_text_pressed = 2131230721;
            
            // aapt resource value: 0x7f080008
            public const int common_signin_btn_default_background = 2131230728;
            
            // aapt resource value: 0x7f080004
            public const int common_signin_btn_light_text_default = 2131230724;
            
            // aapt resource value: 0x7f080006
            public const int common_signin_btn_light_text_disabled = 2131230726;
            
            // aapt resource value: 0x7f080007
            public const int common_signin_btn_light_text_focused = 2131230727;
            
            // aapt resource value: 0x7f080005
            public const int common_signin_btn_light_text_pressed = 2131230725;
            
            // aapt resource value: 0x7f08004e
            public const int common_signin_btn_text_dark = 2131230798;
            
            // aapt resource value: 0x7f08004f
            public const int common_signin_btn_text_light = 2131230799;
            
            // aapt resource value: 0x7f08001c
            public const int dim_foreground_disabled_material_dark = 2131230748;
            
            // aapt resource value: 0x7f08001d
            public const int dim_foreground_disabled_material_light = 2131230749;
            
            // aapt resource value: 0x7f08001e
            public const int dim_foreground_material_dark = 2131230750;
            
            // aapt resource value: 0x7f08001f
            public const int dim_foreground_material_light = 2131230751;
            
            // aapt resource value: 0x7f080020
            public const int foreground_material_dark = 2131230752;
            
            // aapt resource value: 0x7f080021
            public const int foreground_material_light = 2131230753;
            
            // aapt resource value: 0x7f080022
            public const int highlighted_text_material_dark = 2131230754;
            
            // aapt resource value: 0x7f080023
            public const int highlighted_text_material_light = 2131230755;
            
            // aapt resource value: 0x7f080024
            public const int hint_foreground_material_dark = 2131230756;
            
            // aapt resource value: 0x7f080025
            public const int hint_foreground_material_light = 2131230757;
            
            // aapt resource value: 0x7f080026
            public const int material_blue_grey_800 = 2131230758;
            
            // aapt resource value: 0x7f080027
            public const int material_blue_grey_900 = 2131230759;
            
            // aapt resource value: 0x7f080028
            public const int material_blue_grey_950 = 2131230760;
            
            // aapt resource value: 0x7f080029
            public const int material_deep_teal_200 = 2131230761;
            
            // aapt resource value: 0x7f08002a
            public const int material_deep_teal_500 = 2131230762;
            
            // aapt resource value: 0x7f08002b
            public const int material_grey_100 = 2131230763;
            
            // aapt resource value: 0x7f08002c
            public const int material_grey_300 = 2131230764;
            
            // aapt resource value: 0x7f08002d
            public const int material_grey_50 = 2131230765;
            
            // aapt resource value: 0x7f08002e
            public const int material_grey_600 = 2131230766;
            
            // aapt resource value: 0x7f08002f
            public const int material_grey_800 = 2131230767;
            
            // aapt resource value: 0x7f080030
            public const int material_grey_850 = 2131230768;
            
            // aapt resource value: 0x7f080031
            public const int material_grey_900 = 2131230769;
            
            // aapt resource value: 0x7f080032
            public const int primary_dark_material_dark = 2131230770;
            
            // aapt resource value: 0x7f080033
            public const int primary_dark_material_light = 2131230771;
            
            // aapt resource value: 0x7f080034
            public const int primary_material_dark = 2131230772;
            
            // aapt resource value: 0x7f080035
            public const int primary_material_light = 2131230773;
            
            // aapt resource value: 0x7f080036
            public const int primary_text_default_material_dark = 2131230774;
            
            // aapt resource value: 0x7f080037
            public const int primary_text_default_material_light = 2131230775;
            
            // aapt resource value: 0x7f080038
            public const int primary_text_disabled_material_dark = 2131230776;
            
            // aapt resource value: 0x7f080039
            public const int primary_text_disabled_material_light = 2131230777;
            
            // aapt resource value: 0x7f08003a
            public const int ripple_material_dark = 2131230778;
            
            // aapt resource value: 0x7f08003b
            public const int ripple_material_light = 2131230779;
            
            // aapt resource value: 0x7f08003c
            public const int secondary_text_default_material_dark = 2131230780;
            
            // aapt resource value: 0x7f08003d
            public const int secondary_text_default_material_light = 2131230781;
            
            // aapt resource value: 0x7f08003e
            public const int secondary_text_disabled_material_dark = 2131230782;
            
            // aapt resource value: 0x7f08003f
            public const int secondary_text_disabled_material_light = 2131230783;
            
            // aapt resource value: 0x7f080040
            public const int switch_thumb_disabled_material_dark = 2131230784;
            
            // aapt resource value: 0x7f080041
            public const int switch_thumb_disabled_material_light = 2131230785;
            
            // aapt resource value: 0x7f080050
            public const int switch_thumb_material_dark = 2131230800;
            
            // aapt resource value: 0x7f080051
            public const int switch_thumb_material_light = 2131230801;
            
            // aapt resource value: 0x7f080042
            public const int switch_thumb_normal_material_dark = 2131230786;
            
            // aapt resource value: 0x7f080043
            public const int switch_thumb_normal_material_light = 2131230787;
            
            static Color() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Color() {
            }
        }
        
        public partial class Dimension {
            
            // aapt resource value: 0x7f0b000c
            public const int abc_action_bar_content_inset_material = 2131427340;
            
            // aapt resource value: 0x7f0b0002
            public const int abc_action_bar_default_height_material = 2131427330;
            
            // aapt resource value: 0x7f0b000d
            public const int abc_action_bar_default_padding_end_material = 2131427341;
            
            // aapt resource value: 0x7f0b000e
            public const int abc_action_bar_default_padding_start_material = 2131427342;
            
            // aapt resource value: 0x7f0b0010
            public const int abc_action_bar_icon_vertical_padding_material = 2131427344;
            
            // aapt resource value: 0x7f0b0011
            public const int abc_action_bar_overflow_padding_end_material = 2131427345;
            
            // aapt resource value: 0x7f0b0012
            public const int abc_action_bar_overflow_padding_start_material = 2131427346;
            
            // aapt resource value: 0x7f0b0003
            public const int abc_action_bar_progress_bar_size = 2131427331;
            
            // aapt resource value: 0x7f0b0013
            public const int abc_action_bar_stacked_max_height = 2131427347;
            
            // aapt resource value: 0x7f0b0014
            public const int abc_action_bar_stacked_tab_max_width = 2131427348;
            
            // aapt resource value: 0x7f0b0015
            public const int abc_action_bar_subtitle_bottom_margin_material = 2131427349;
            
            // aapt resource value: 0x7f0b0016
            public const int abc_action_bar_subtitle_top_margin_material = 2131427350;
            
            // aapt resource value: 0x7f0b0017
            public const int abc_action_button_min_height_material = 2131427351;
            
            // aapt resource value: 0x7f0b0018
            public const int abc_action_button_min_width_material = 2131427352;
            
            // aapt resource value: 0x7f0b0019
            public const int abc_action_button_min_width_overflow_material = 2131427353;
            
            // aapt resource value: 0x7f0b0001
            public const int abc_alert_dialog_button_bar_height = 2131427329;
            
            // aapt resource value: 0x7f0b001a
            public const int abc_button_inset_horizontal_material = 2131427354;
            
            // aapt resource value: 0x7f0b001b
            public const int abc_button_inset_vertical_material = 2131427355;
            
            // aapt resource value: 0x7f0b001c
            public const int abc_button_padding_horizontal_material = 2131427356;
            
            // aapt resource value: 0x7f0b001d
            public const int abc_button_padding_vertical_material = 2131427357;
            
            // aapt resource value: 0x7f0b0006
            public const int abc_config_prefDialogWidth = 2131427334;
            
            // aapt resource value: 0x7f0b001e
            public const int abc_control_corner_material = 2131427358;
            
            // aapt resource value: 0x7f0b001f
            public const int abc_control_inset_material = 2131427359;
            
            // aapt resource value: 0x7f0b0020
            public const int abc_control_padding_material = 2131427360;
            
            // aapt resource value: 0x7f0b0021
            public const int abc_dialog_list_padding_vertical_material = 2131427361;
            
            // aapt resource value: 0x7f0b0022
            public const int abc_dialog_min_width_major = 2131427362;
            
            // aapt resource value: 0x7f0b0023
            public const int abc_dialog_min_width_minor = 2131427363;
            
            // aapt resource value: 0x7f0b0024
            public const int abc_dialog_padding_material = 2131427364;
            
            // aapt resource value: 0x7f0b0025
            public const int abc_dialog_padding_top_material = 2131427365;
            
            // aapt resource value: 0x7f0b0026
            public const int abc_disabled_alpha_material_dark = 2131427366;
            
            // aapt resource value: 0x7f0b0027
            public const int abc_disabled_alpha_material_light = 2131427367;
            
            // aapt resource value: 0x7f0b0028
            public const int abc_dropdownitem_icon_width = 2131427368;
            
            // aapt resource value: 0x7f0b0029
            public const int abc_dropdownitem_text_padding_left = 2131427369;
            
            // aapt resource value: 0x7f0b002a
            public const int abc_dropdownitem_text_padding_right = 2131427370;
            
            // aapt resource value: 0x7f0b002b
            public const int abc_edit_text_inset_bottom_material = 2131427371;
            
            // aapt resource value: 0x7f0b002c
            public const int abc_edit_text_inset_horizontal_material = 2131427372;
            
            // aapt resource value: 0x7f0b002d
            public const int abc_edit_text_inset_top_material = 2131427373;
            
            // aapt resource value: 0x7f0b002e
            public const int abc_floating_window_z = 2131427374;
            
            // aapt resource value: 0x7f0b002f
            public const int abc_list_item_padding_horizontal_material = 2131427375;
            
            // aapt resource value: 0x7f0b0030
            public const int abc_panel_menu_list_width = 2131427376;
            
            // aapt resource value: 0x7f0b0031
            public const int abc_search_view_preferred_width = 2131427377;
            
            // aapt resource value: 0x7f0b0007
            public const int abc_search_view_text_min_width = 2131427335;
            
            // aapt resource value: 0x7f0b000f
            public const int abc_switch_padding = 2131427343;
            
            // aapt resource value: 0x7f0b0032
            public const int abc_text_size_body_1_material = 2131427378;
            
            // aapt resource value: 0x7f0b0033
            public const int abc_text_size_body_2_material = 2131427379;
            
            // aapt resource value: 0x7f0b0034
            public const int abc_text_size_button_material = 2131427380;
            
            // aapt resource value: 0x7f0b0035
            public const int abc_text_size_caption_material = 2131427381;
            
            // aapt resource value: 0x7f0b0036
            public const int abc_text_size_display_1_material = 2131427382;
            
            // aapt resource value: 0x7f0b0037
            public const int abc_text_size_display_2_material = 2131427383;
            
            // aapt resource value: 0x7f0b0038
            public const int abc_text_size_display_3_material = 2131427384;
            
            // aapt resource value: 0x7f0b0039
            public const int abc_text_size_display_4_material = 2131427385;
            
            // aapt resource value: 0x7f0b003a
            public const int abc_text_size_headline_material = 2131427386;
            
            // aapt resource value: 0x7f0b003b
            public const int abc_text_size_large_material = 2131427387;
            
            // aapt resource value: 0x7f0b003c
            public const int abc_text_size_medium_material = 2131427388;
            
            // aapt resource value: 0x7f0b003d
            public const int abc_text_size_menu_material = 2131427389;
            
            // aapt resource value: 0x7f0b003e
            public const int abc_text_size_small_material = 2131427390;
            
            // aapt resource value: 0x7f0b003f
            public const int abc_text_size_subhead_material = 2131427391;
            
            // aapt resource value: 0x7f0b0004
            public const int abc_text_size_subtitle_material_toolbar = 2131427332;
            
            // aapt resource value: 0x7f0b0040
            public const int abc_text_size_title_material = 2131427392;
            
            // aapt resource value: 0x7f0b0005
            public const int abc_text_size_title_material_toolbar = 2131427333;
            
            // aapt resource value: 0x7f0b0008
            public const int dialog_fixed_height_major = 2131427336;
            
            // aapt resource value: 0x7f0b0009
            public const int dialog_fixed_height_minor = 2131427337;
            
            // aapt resource value: 0x7f0b000a
            public const int dialog_fixed_width_major = 2131427338;
            
            // aapt resource value: 0x7f0b000b
            public const int dialog_fixed_width_minor = 2131427339;
            
            // aapt resource value: 0x7f0b0041
            public const int disabled_alpha_material_dark = 2131427393;
            
            // aapt resource value: 0x7f0b0042
            public const int disabled_alpha_material_light = 2131427394;
            
            // aapt resource value: 0x7f0b0043
            public const int highlight_alpha_material_colored = 2131427395;
            
            // aapt resource value: 0x7f0b0044
            public const int highlight_alpha_material_dark = 2131427396;
            
            // aapt resource value: 0x7f0b0045
            public const int highlight_alpha_material_light = 2131427397;
            
            // aapt resource value: 0x7f0b0000
            public const int mr_media_route_controller_art_max_height = 2131427328;
            
            // aapt resource value: 0x7f0b0046
            public const int notification_large_icon_height = 2131427398;
            
            // aapt resource value: 0x7f0b0047
            public const int notification_large_icon_width = 2131427399;
            
            // aapt resource value: 0x7f0b0048
            public const int notification_subtext_size = 2131427400;
            
            static Dimension() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Dimension() {
            }
        }
        
        public partial class Drawable {
            
            // aapt resource value: 0x7f020000
            public const int abc_ab_share_pack_mtrl_alpha = 2130837504;
            
            // aapt resource value: 0x7f020001
            public const int abc_action_bar_item_background_material = 2130837505;
            
            // aapt resource value: 0x7f020002
            public const int abc_btn_borderless_material = 2130837506;
            
            // aapt resource value: 0x7f020003
            public const int abc_btn_check_material = 2130837507;
            
            // aapt resource value: 0x7f020004
            public const int abc_btn_check_to_on_mtrl_000 = 2130837508;
            
            // aapt resource value: 0x7f020005
            public const int abc_btn_check_to_on_mtrl_015 = 2130837509;
            
            // aapt resource value: 0x7f020006
            public const int abc_btn_colored_material = 2130837510;
            
            // aapt resource value: 0x7f020007
            public const int abc_btn_default_mtrl_shape = 2130837511;
            
            // aapt resource value: 0x7f020008
            public const int abc_btn_radio_material = 2130837512;
            
            // aapt resource value: 0x7f020009
            public const int abc_btn_radio_to_on_mtrl_000 = 2130837513;
            
            // aapt resource value: 0x7f02000a
            public const int abc_btn_radio_to_on_mtrl_015 = 2130837514;
            
            // aapt resource value: 0x7f02000b
            public const int abc_btn_rating_star_off_mtrl_alpha = 2130837515;
            
            // aapt resource value: 0x7f02000c
            public const int abc_btn_rating_star_on_mtrl_alpha = 2130837516;
            
            // aapt resource value: 0x7f02000d
            public const int abc_btn_switch_to_on_mtrl_00001 = 2130837517;
            
            // aapt resource value: 0x7f02000e
            public const int abc_btn_switch_to_on_mtrl_00012 = 2130837518;
            
            // aapt resource value: 0x7f02000f
            public const int abc_cab_background_internal_bg = 2130837519;
            
            // aapt resource value: 0x7f020010
            public const int abc_cab_background_top_material = 2130837520;
            
            // aapt resource value: 0x7f020011
            public const int abc_cab_background_top_mtrl_alpha = 2130837521;
            
            // aapt resource value: 0x7f020012
            public const int abc_control_background_material = 2130837522;
            
            // aapt resource value: 0x7f020013
            public const int abc_dialog_material_background_dark = 2130837523;
            
            // aapt resource value: 0x7f020014
            public const int abc_dialog_material_background_light = 2130837524;
            
            // aapt resource value: 0x7f020015
            public const int abc_edit_text_material = 2130837525;
            
            // aapt resource value: 0x7f020016
            public const int abc_ic_ab_back_mtrl_am_alpha = 2130837526;
            
            // aapt resource value: 0x7f020017
            public const int abc_ic_clear_mtrl_alpha = 2130837527;
            
            // aapt resource value: 0x7f020018
            public const int abc_ic_commit_search_api_mtrl_alpha = 2130837528;
            
            // aapt resource value: 0x7f020019
            public const int abc_ic_go_search_api_mtrl_alpha = 2130837529;
            
            // aapt resource value: 0x7f02001a
            public const int abc_ic_menu_copy_mtrl_am_alpha = 2130837530;
            
            // aapt resource value: 0x7f02001b
            public const int abc_ic_menu_cut_mtrl_alpha = 2130837531;
            
            // aapt resource value: 0x7f02001c
            public const int abc_ic_menu_moreoverflow_mtrl_alpha = 2130837532;
            
            // aapt resource value: 0x7f02001d
            public const int abc_ic_menu_paste_mtrl_am_alpha = 2130837533;
            
            // aapt resource value: 0x7f02001e
            public const int abc_ic_menu_selectall_mtrl_alpha = 2130837534;
            
            // aapt resource value: 0x7f02001f
            public const int abc_ic_menu_share_mtrl_alpha = 2130837535;
            
            // aapt resource value: 0x7f020020
            public const int abc_ic_search_api_mtrl_alpha = 2130837536;
            
            // aapt resource value: 0x7f020021
            public const int abc_ic_voice_search_api_mtrl_alpha = 2130837537;
            
            // aapt resource value: 0x7f020022
            public const int abc_item_background_holo_dark = 2130837538;
            
            // aapt resource value: 0x7f020023
            public const int abc_item_background_holo_light = 2130837539;
            
            // aapt resource value: 0x7f020024
            public const int abc_list_divider_mtrl_alpha = 2130837540;
            
            // aapt resource value: 0x7f020025
            public const int abc_list_focused_holo = 2130837541;
            
            // aapt resource value: 0x7f020026
            public const int abc_list_longpressed_holo = 2130837542;
            
            // aapt resource value: 0x7f020027
            public const int abc_list_pressed_holo_dark = 2130837543;
            
            // aapt resource value: 0x7f020028
            public const int abc_list_pressed_holo_light = 2130837544;
            
            // aapt resource value: 0x7f020029
            public const int abc_list_selector_background_transition_holo_dark = 2130837545;
            
            // aapt resource value: 0x7f02002a
            public const int abc_list_selector_background_transition_holo_light = 2130837546;
            
            // aapt resource value: 0x7f02002b
            public const int abc_list_selector_disabled_holo_dark = 2130837547;
            
            // aapt resource value: 0x7f02002c
            public const int abc_list_selector_disabled_holo_light = 2130837548;
            
            // aapt resource value: 0x7f02002d
            public const int abc_list_selector_holo_dark = 2130837549;
            
            // aapt resource value: 0x7f02002e
            public const int abc_list_selector_holo_light = 2130837550;
            
            // aapt resource value: 0x7f02002f
            public const int abc_menu_hardkey_panel_mtrl_mult = 2130837551;
            
            // aapt resource value: 0x7f020030
            public const int abc_popup_background_mtrl_mult = 2130837552;
            
            // aapt resource value: 0x7f020031
            public const int abc_ratingbar_full_material = 2130837553;
            
            // aapt resource value: 0x7f020032
            public const int abc_spinner_mtrl_am_alpha = 2130837554;
            
            // aapt resource value: 0x7f020033
            public const int abc_spinner_textfield_background_material = 2130837555;
            
            // aapt resource value: 0x7f020034
            public const int abc_switch_thumb_material = 2130837556;
            
            // aapt resource value: 0x7f020035
            public const int abc_switch_track_mtrl_alpha = 2130837557;
            
            // aapt resource value: 0x7f020036
            public const int abc_tab_indicator_material = 2130837558;
            
            // aapt resource value: 0x7f020037
            public const int abc_tab_indicator_mtrl_alpha = 2130837559;
            
            // aapt resource value: 0x7f020038
            public const int abc_text_cursor_material = 2130837560;
            
            // aapt resource value: 0x7f020039
            public const int abc_textfield_activated_mtrl_alpha = 2130837561;
            
            // aapt resource value: 0x7f02003a
            public const int abc_textfield_default_mtrl_alpha = 2130837562;
            
            // aapt resource value: 0x7f02003b
            public const int abc_textfield_search_activated_mtrl_alpha = 2130837563;
            
            // aapt resource value: 0x7f02003c
            public const int abc_textfield_search_default_mtrl_alpha = 2130837564;
            
            // aapt resource value: 0x7f02003d
            public const int abc_textfield_search_material = 2130837565;
            
            // aapt resource value: 0x7f02003e
            public const int banner = 2130837566;
            
            // aapt resource value: 0x7f02003f
            public const int common_full_open_on_phone = 2130837567;
            
            // aapt resource value: 0x7f020040
            public const int common_ic_googleplayservices = 2130837568;
            
            // aapt resource value: 0x7f020041
            public const int common_signin_btn_icon_dark = 2130837569;
            
            // aapt resource value: 0x7f020042
            public const int common_signin_btn_icon_disabled_dark = 2130837570;
            
            // aapt resource value: 0x7f020043
            public const int common_signin_btn_icon_disabled_focus_dark = 2130837571;
            
            // aapt resource value: 0x7f020044
            public const int common_signin_btn_icon_disabled_focus_light = 2130837572;
            
            // aapt resource value: 0x7f020045
            public const int common_signin_btn_icon_disabled_light = 2130837573;
            
            // aapt resource value: 0x7f020046
            public const int common_signin_btn_icon_focus_dark = 2130837574;
            
            // aapt resource value: 0x7f020047
            public const int common_signin_btn_icon_focus_light = 2130837575;
            
            // aapt resource value: 0x7f020048
            public const int common_signin_btn_icon_light = 2130837576;
            
            // aapt resource value: 0x7f020049
            public const int common_signin_btn_icon_normal_dark = 2130837577;
            
            // aapt resource value: 0x7f02004a
            public const int common_signin_btn_icon_normal_light = 2130837578;
            
            // aapt resource value: 0x7f02004b
            public const int common_signin_btn_icon_pressed_dark = 2130837579;
            
            // aapt resource value: 0x7f02004c
            public const int common_signin_btn_icon_pressed_light = 2130837580;
            
            // aapt resource value: 0x7f02004d
            public const int common_signin_btn_text_dark = 2130837581;
            
            // aapt resource value: 0x7f02004e
            public const int common_signin_btn_text_disabled_dark = 2130837582;
            
            // aapt resource value: 0x7f02004f
            public const int common_signin_btn_text_disabled_focus_dark = 2130837583;
            
            // aapt resource value: 0x7f020050
            public const int common_signin_btn_text_disabled_focus_light = 2130837584;
            
            // aapt resource value: 0x7f020051
            public const int common_signin_btn_text_disabled_light = 2130837585;
            
            // aapt resource value: 0x7f020052
            public const int common_signin_btn_text_focus_dark = 2130837586;
            
            // aapt resource value: 0x7f020053
            public const int common_signin_btn_text_focus_light = 2130837587;
            
            // aapt resource value: 0x7f020054
            public const int common_signin_btn_text_light = 2130837588;
            
            // aapt resource value: 0x7f020055
            public const int common_signin_btn_text_normal_dark = 2130837589;
            
            // aapt resource value: 0x7f020056
            public const int common_signin_btn_text_normal_light = 2130837590;
            
            // aapt resource value: 0x7f020057
            public const int common_signin_btn_text_pressed_dark = 2130837591;
            
            // aapt resource value: 0x7f020058
            public const int common_signin_btn_text_pressed_light = 2130837592;
            
            // aapt resource value: 0x7f020059
            public const int ic_cast_dark = 2130837593;
            
            // aapt resource value: 0x7f02005a
            public const int ic_cast_disabled_light = 2130837594;
            
            // aapt resource value: 0x7f02005b
            public const int ic_cast_light = 2130837595;
            
            // aapt resource value: 0x7f02005c
            public const int ic_cast_off_light = 2130837596;
            
            // aapt resource value: 0x7f02005d
            public const int ic_cast_on_0_light = 2130837597;
            
            // aapt resource value: 0x7f02005e
            public const int ic_cast_on_1_light = 2130837598;
            
            // aapt resource value: 0x7f02005f
            public const int ic_cast_on_2_light = 2130837599;
            
            // aapt resource value: 0x7f020060
            public const int ic_cast_on_light = 2130837600;
            
            // aapt resource value: 0x7f020061
            public const int ic_media_pause = 2130837601;
            
            // aapt resource value: 0x7f020062
            public const int ic_media_play = 2130837602;
            
            // aapt resource value: 0x7f020063
            public const int ic_media_route_disabled_mono_dark = 2130837603;
            
            // aapt resource value: 0x7f020064
            public const int ic_media_route_off_mono_dark = 2130837604;
            
            // aapt resource value: 0x7f020065
            public const int ic_media_route_on_0_mono_dark = 2130837605;
            
            // aapt resource value: 0x7f020066
            public const int ic_media_route_on_1_mono_dark = 2130837606;
            
            // aapt resource value: 0x7f020067
            public const int ic_media_route_on_2_mono_dark = 2130837607;
            
            // aapt resource value: 0x7f020068
            public const int ic_media_route_on_mono_dark = 2130837608;
            
            // aapt resource value: 0x7f020069
            public const int ic_pause_dark = 2130837609;
            
            // aapt resource value: 0x7f02006a
            public const int ic_pause_light = 2130837610;
            
            // aapt resource value: 0x7f02006b
            public const int ic_play_dark = 2130837611;
            
            // aapt resource value: 0x7f02006c
            public const int ic_play_light = 2130837612;
            
            // aapt resource value: 0x7f02006d
            public const int ic_plusone_medium_off_client = 2130837613;
            
            // aapt resource value: 0x7f02006e
            public const int ic_plusone_small_off_client = 2130837614;
            
            // aapt resource value: 0x7f02006f
            public const int ic_plusone_standard_off_client = 2130837615;
            
            // aapt resource value: 0x7f020070
            public const int ic_plusone_tall_off_client = 2130837616;
            
            // aapt resource value: 0x7f020071
            public const int ic_setting_dark = 2130837617;
            
            // aapt resource value: 0x7f020072
            public const int ic_setting_light = 2130837618;
            
            // aapt resource value: 0x7f020073
            public const int icon = 2130837619;
            
            // aapt resource value: 0x7f020074
            public const int mr_ic_cast_dark = 2130837620;
            
            // aapt resource value: 0x7f020075
            public const int mr_ic_cast_light = 2130837621;
            
            // aapt resource value: 0x7f020076
            public const int mr_ic_media_route_connecting_mono_dark = 2130837622;
            
            // aapt resource value: 0x7f020077
            public const int mr_ic_media_route_connecting_mono_light = 2130837623;
            
            // aapt resource value: 0x7f020078
            public const int mr_ic_media_route_mono_dark = 2130837624;
            
            // aapt resource value: 0x7f020079
            public const int mr_ic_media_route_mono_light = 2130837625;
            
            // aapt resource value: 0x7f02007a
            public const int mr_ic_pause_dark = 2130837626;
            
            // aapt resource value: 0x7f02007b
            public const int mr_ic_pause_light = 2130837627;
            
            // aapt resource value: 0x7f02007c
            public const int mr_ic_play_dark = 2130837628;
            
            // aapt resource value: 0x7f02007d
            public const int mr_ic_play_light = 2130837629;
            
            // aapt resource value: 0x7f02007e
            public const int mr_ic_settings_dark = 2130837630;
            
            // aapt resource value: 0x7f02007f
            public const int mr_ic_settings_light = 2130837631;
            
            // aapt resource value: 0x7f020080
            public const int notification = 2130837632;
            
            // aapt resource value: 0x7f020081
            public const int notification_template_icon_bg = 2130837633;
            
            static Drawable() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Drawable() {
            }
        }
    }
}
#pragma warning restore 1591
