#pragma warning disable 1591

namespace Brarovo.Solrivik.Droid
{
	
	
	/// <summary>Resource designer</summary>
	public partial class Resource
	{
		
		public class String
		{
			
			public const int abc_action_bar_home_description = 2131820547;
			
			public const int abc_action_bar_up_description = 2131820548;
			
			public const int abc_action_menu_overflow_description = 2131820549;
			
			public const int abc_action_mode_done = 2131820550;
			
			public const int abc_activity_chooser_view_see_all = 2131820551;
			
			public const int abc_activitychooserview_choose_application = 2131820552;
			
			public const int abc_capital_off = 2131820553;
			
			public const int abc_capital_on = 2131820554;
			
			public const int abc_menu_alt_shortcut_label = 2131820555;
			
			public const int abc_menu_ctrl_shortcut_label = 2131820556;
			
			public const int abc_menu_delete_shortcut_label = 2131820557;
			
			public const int abc_menu_enter_shortcut_label = 2131820558;
			
			public const int abc_menu_function_shortcut_label = 2131820559;
			
			public const int abc_menu_meta_shortcut_label = 2131820560;
			
			public const int abc_menu_shift_shortcut_label = 2131820561;
			
			public const int abc_menu_space_shortcut_label = 2131820562;
			
			public const int abc_menu_sym_shortcut_label = 2131820563;
			
			public const int abc_prepend_shortcut_label = 2131820564;
			
			public const int abc_search_hint = 2131820565;
			
			public const int abc_searchview_description_clear = 2131820566;
			
			public const int abc_searchview_description_query = 2131820567;
			
			public const int abc_searchview_description_search = 2131820568;
			
			public const int abc_searchview_description_submit = 2131820569;
			
			public const int abc_searchview_description_voice = 2131820570;
			
			public const int abc_shareactionprovider_share_with = 2131820571;
			
			public const int abc_shareactionprovider_share_with_application = 2131820572;
			
			public const int abc_toolbar_collapse_description = 2131820573;
			
			public const int accept = 2131820574;
			
			public const int androidx_startup = 2131820575;
			
			public const int app_name = 2131820576;
			
			public const int appbar_scrolling_view_behavior = 2131820577;
			
			public const int ApplicationName = 2131820544;
			
			public const int bottom_sheet_behavior = 2131820578;
			
			public const int bottomsheet_action_expand_halfway = 2131820579;
			
			public const int call_notification_answer_action = 2131820580;
			
			public const int call_notification_answer_video_action = 2131820581;
			
			public const int call_notification_decline_action = 2131820582;
			
			public const int call_notification_hang_up_action = 2131820583;
			
			public const int call_notification_incoming_text = 2131820584;
			
			public const int call_notification_ongoing_text = 2131820585;
			
			public const int call_notification_screening_text = 2131820586;
			
			public const int cannot_open_document = 2131820587;
			
			public const int character_counter_content_description = 2131820588;
			
			public const int character_counter_overflowed_content_description = 2131820589;
			
			public const int character_counter_pattern = 2131820590;
			
			public const int chip_text = 2131820591;
			
			public const int clear_text_end_icon_content_description = 2131820592;
			
			public const int common_google_play_services_enable_button = 2131820593;
			
			public const int common_google_play_services_enable_text = 2131820594;
			
			public const int common_google_play_services_enable_title = 2131820595;
			
			public const int common_google_play_services_install_button = 2131820596;
			
			public const int common_google_play_services_install_text = 2131820597;
			
			public const int common_google_play_services_install_title = 2131820598;
			
			public const int common_google_play_services_notification_channel_name = 2131820599;
			
			public const int common_google_play_services_notification_ticker = 2131820600;
			
			public const int common_google_play_services_unknown_issue = 2131820601;
			
			public const int common_google_play_services_unsupported_text = 2131820602;
			
			public const int common_google_play_services_update_button = 2131820603;
			
			public const int common_google_play_services_update_text = 2131820604;
			
			public const int common_google_play_services_update_title = 2131820605;
			
			public const int common_google_play_services_updating_text = 2131820606;
			
			public const int common_google_play_services_wear_update_text = 2131820607;
			
			public const int common_open_on_phone = 2131820608;
			
			public const int common_signin_button_text = 2131820609;
			
			public const int common_signin_button_text_long = 2131820610;
			
			public const int confirm_device_credential_password = 2131820611;
			
			public const int confirmation_overlay_a11y_description_fail = 2131820612;
			
			public const int confirmation_overlay_a11y_description_phone = 2131820613;
			
			public const int confirmation_overlay_a11y_description_success = 2131820614;
			
			public const int copy = 2131820615;
			
			public const int copy_toast_msg = 2131820616;
			
			public const int crop_image_activity_title = 2131820617;
			
			public const int crop_image_menu_crop = 2131820618;
			
			public const int crop_image_menu_flip = 2131820619;
			
			public const int crop_image_menu_flip_horizontally = 2131820620;
			
			public const int crop_image_menu_flip_vertically = 2131820621;
			
			public const int crop_image_menu_rotate_left = 2131820622;
			
			public const int crop_image_menu_rotate_right = 2131820623;
			
			public const int default_error_msg = 2131820624;
			
			public const int demo_max_label = 2131820625;
			
			public const int demo_min_label = 2131820626;
			
			public const int dismiss = 2131820627;
			
			public const int error_icon_content_description = 2131820628;
			
			public const int exo_controls_fastforward_description = 2131820629;
			
			public const int exo_controls_fullscreen_description = 2131820630;
			
			public const int exo_controls_hide = 2131820631;
			
			public const int exo_controls_next_description = 2131820632;
			
			public const int exo_controls_pause_description = 2131820633;
			
			public const int exo_controls_play_description = 2131820634;
			
			public const int exo_controls_previous_description = 2131820635;
			
			public const int exo_controls_repeat_all_description = 2131820636;
			
			public const int exo_controls_repeat_off_description = 2131820637;
			
			public const int exo_controls_repeat_one_description = 2131820638;
			
			public const int exo_controls_rewind_description = 2131820639;
			
			public const int exo_controls_show = 2131820640;
			
			public const int exo_controls_shuffle_off_description = 2131820641;
			
			public const int exo_controls_shuffle_on_description = 2131820642;
			
			public const int exo_controls_stop_description = 2131820643;
			
			public const int exo_controls_vr_description = 2131820644;
			
			public const int exo_download_completed = 2131820645;
			
			public const int exo_download_description = 2131820646;
			
			public const int exo_download_downloading = 2131820647;
			
			public const int exo_download_failed = 2131820648;
			
			public const int exo_download_notification_channel_name = 2131820649;
			
			public const int exo_download_removing = 2131820650;
			
			public const int exo_item_list = 2131820651;
			
			public const int exo_track_bitrate = 2131820652;
			
			public const int exo_track_mono = 2131820653;
			
			public const int exo_track_resolution = 2131820654;
			
			public const int exo_track_role_alternate = 2131820655;
			
			public const int exo_track_role_closed_captions = 2131820656;
			
			public const int exo_track_role_commentary = 2131820657;
			
			public const int exo_track_role_supplementary = 2131820658;
			
			public const int exo_track_selection_auto = 2131820659;
			
			public const int exo_track_selection_none = 2131820660;
			
			public const int exo_track_selection_title_audio = 2131820661;
			
			public const int exo_track_selection_title_text = 2131820662;
			
			public const int exo_track_selection_title_video = 2131820663;
			
			public const int exo_track_stereo = 2131820664;
			
			public const int exo_track_surround = 2131820665;
			
			public const int exo_track_surround_5_point_1 = 2131820666;
			
			public const int exo_track_surround_7_point_1 = 2131820667;
			
			public const int exo_track_unknown = 2131820668;
			
			public const int expand_button_title = 2131820669;
			
			public const int exposed_dropdown_menu_content_description = 2131820670;
			
			public const int fab_transformation_scrim_behavior = 2131820671;
			
			public const int fab_transformation_sheet_behavior = 2131820672;
			
			public const int facebook_app_id = 2131820673;
			
			public const int fallback_menu_item_copy_link = 2131820674;
			
			public const int fallback_menu_item_open_in_browser = 2131820675;
			
			public const int fallback_menu_item_share_link = 2131820676;
			
			public const int fcm_fallback_notification_channel_label = 2131820677;
			
			public const int fingerprint_auth_dialog_title = 2131820678;
			
			public const int fingerprint_dialog_touch_sensor = 2131820679;
			
			public const int fingerprint_error_hw_not_available = 2131820680;
			
			public const int fingerprint_error_hw_not_present = 2131820681;
			
			public const int fingerprint_error_lockout = 2131820682;
			
			public const int fingerprint_error_no_fingerprints = 2131820683;
			
			public const int fingerprint_error_user_canceled = 2131820684;
			
			public const int fingerprint_not_recognized = 2131820685;
			
			public const int firebase_database_url = 2131820686;
			
			public const int gcm_defaultSenderId = 2131820687;
			
			public const int generic_error_no_device_credential = 2131820688;
			
			public const int generic_error_no_keyguard = 2131820689;
			
			public const int generic_error_user_canceled = 2131820690;
			
			public const int google_api_key = 2131820691;
			
			public const int google_app_id = 2131820692;
			
			public const int google_crash_reporting_api_key = 2131820693;
			
			public const int google_storage_bucket = 2131820694;
			
			public const int hello = 2131820695;
			
			public const int Hello = 2131820545;
			
			public const int hide_bottom_view_on_scroll_behavior = 2131820696;
			
			public const int ic_media_route_learn_more_accessibility = 2131820697;
			
			public const int icon_content_description = 2131820698;
			
			public const int item_view_role_description = 2131820699;
			
			public const int kAccessButtonCSTM = 2131820700;
			
			public const int kAcercaDeMenuTitle = 2131820701;
			
			public const int kAllFilterIN = 2131820702;
			
			public const int kApplyFiltersIN = 2131820703;
			
			public const int kArticlesButtonIN = 2131820704;
			
			public const int kArticlesToSeeIN = 2131820705;
			
			public const int kButtonCancelTitle = 2131820706;
			
			public const int kButtonOKTitle = 2131820707;
			
			public const int kBuyWhileDownloadErrorMessageExtended = 2131820708;
			
			public const int kCancelDownloadButtonTitle = 2131820717;
			
			public const int kCancelDownloadErrorMessage = 2131820718;
			
			public const int kCancelDownloadMessage = 2131820719;
			
			public const int kCancelSubscriptionButtonTitle = 2131820720;
			
			public const int kCategoriesFilterIN = 2131820721;
			
			public const int kCheckExitAppMessage = 2131820722;
			
			public const int kChronologicalFilterIN = 2131820723;
			
			public const int kCloseButtonTitle = 2131820724;
			
			public const int kCommentsIN = 2131820725;
			
			public const int kContinueButtonTitle = 2131820726;
			
			public const int kCountSelectedItemsForDeleting = 2131820727;
			
			public const int kCountSelectedItemsForDeletingSingle = 2131820728;
			
			public const int kCroppingViewBackButtonTitle = 2131820729;
			
			public const int kCroppingViewCancelButtonTitle = 2131820730;
			
			public const int kCroppingViewContinueButtonTitle = 2131820731;
			
			public const int kCroppingViewFinishButtonTitle = 2131820732;
			
			public const int kCroppingViewNotice = 2131820733;
			
			public const int kCSTMLoginPlaceholder = 2131820709;
			
			public const int kCSTMLoginWindowCancelButton = 2131820710;
			
			public const int kCSTMLoginWindowDescription = 2131820711;
			
			public const int kCSTMLoginWindowNewButton = 2131820712;
			
			public const int kCSTMLoginWindowOKButton = 2131820713;
			
			public const int kCSTMLoginWindowPlaceholder = 2131820714;
			
			public const int kCSTMLoginWindowTitle = 2131820715;
			
			public const int kCSTMPassPlaceholder = 2131820716;
			
			public const int kDeleteMessage = 2131820734;
			
			public const int kDeleteMessageForWindow = 2131820735;
			
			public const int kDeleteMultipleMessage = 2131820736;
			
			public const int kDeleteMultipleMessageSingle = 2131820737;
			
			public const int kDeletingMessage = 2131820738;
			
			public const int kDetailForLoginWindow = 2131820739;
			
			public const int kDoubleBuyErrorMessageExtended = 2131820740;
			
			public const int kDoubleDonwloadErrorMessageExtended = 2131820741;
			
			public const int kDoubleDonwloadErrorPushIssueMessage = 2131820742;
			
			public const int kDoubleDownloadErrorContinueMessage = 2131820743;
			
			public const int kDoubleDownloadErrorMessage = 2131820744;
			
			public const int kDoublePayloadStored = 2131820745;
			
			public const int kDownloadButtonTitle = 2131820746;
			
			public const int kDownloadErrorMessage = 2131820747;
			
			public const int kDownloadInCourseError = 2131820748;
			
			public const int kDownloadWhileBuyErrorMessageExtended = 2131820749;
			
			public const int kDownloadedButtonTitle = 2131820750;
			
			public const int kDownloadingNewKioskNotice = 2131820751;
			
			public const int kDownloadingStatusText = 2131820752;
			
			public const int kDownloadsButtonTitle = 2131820753;
			
			public const int kEPSCancelButton = 2131820754;
			
			public const int kEPSDownloadButton = 2131820755;
			
			public const int kEPSErrorMissingServer = 2131820756;
			
			public const int kEPSLegal = 2131820757;
			
			public const int kEPSLegalButton = 2131820758;
			
			public const int kEPSLegalTitle = 2131820759;
			
			public const int kEPSLoginDialogDescription = 2131820760;
			
			public const int kEPSLoginDialogTitle = 2131820761;
			
			public const int kEPSMessageContactServer = 2131820762;
			
			public const int kEPSMessageFailedPurchase = 2131820763;
			
			public const int kEPSOKButton = 2131820764;
			
			public const int kEPSPasswordPlaceholder = 2131820765;
			
			public const int kEPSUserPlaceholder = 2131820766;
			
			public const int kEligeOpcionComentarios = 2131820767;
			
			public const int kEmptyLibraryErrorMessage = 2131820768;
			
			public const int kEmptySearch = 2131820769;
			
			public const int kErrorCreandoComentario = 2131820770;
			
			public const int kErrorIssueWrong = 2131820771;
			
			public const int kErrorLoadingDefaultKiosk = 2131820772;
			
			public const int kErrorMakingSearch = 2131820773;
			
			public const int kErrorPausingBecouseDownloadIsStarting = 2131820774;
			
			public const int kErrorSearchOffline = 2131820775;
			
			public const int kErrorStartingDownloadErrorMessage = 2131820776;
			
			public const int kErrorXmlVersionMessage = 2131820777;
			
			public const int kExternalButtonMessage = 2131820778;
			
			public const int kExternalUrlMessage = 2131820779;
			
			public const int kFacebookPostName = 2131820780;
			
			public const int kFacebookText = 2131820781;
			
			public const int kFailToPurchaseOutOfBounds = 2131820782;
			
			public const int kFailedAppStoreTransaction = 2131820783;
			
			public const int kFavoritesButtonIN = 2131820784;
			
			public const int KFilterResultsIN = 2131820546;
			
			public const int kFreeButtonTitle = 2131820785;
			
			public const int kHeaderLibraryUsageNotice = 2131820786;
			
			public const int kInfoButtonTitle = 2131820787;
			
			public const int kIntentaDeNuevo = 2131820788;
			
			public const int kInterestIN = 2131820789;
			
			public const int kIntroduceTuComentario = 2131820790;
			
			public const int kKioskButtonTitle = 2131820791;
			
			public const int kKioskDownloadingMessage = 2131820792;
			
			public const int kKioskPausedDonwloadMessage = 2131820793;
			
			public const int kMailCancelMessage = 2131820794;
			
			public const int kMailErrorFinalMessage = 2131820795;
			
			public const int kMailErrorMessage = 2131820796;
			
			public const int kMailGuardarMessage = 2131820797;
			
			public const int kMailSendMessage = 2131820798;
			
			public const int kMailSubject = 2131820799;
			
			public const int kMarkerDownloadError = 2131820800;
			
			public const int kMarkersViewAddButtonTitle = 2131820801;
			
			public const int kMarkersViewDoubleAdd = 2131820802;
			
			public const int kMarkersViewEditButtonTitle = 2131820803;
			
			public const int kMissingUserErrorLoginWindow = 2131820804;
			
			public const int kMoreArticlesIN = 2131820805;
			
			public const int kMoreHistoriesIN = 2131820806;
			
			public const int kMoreNumbersIN = 2131820807;
			
			public const int kMostSeenFilterIN = 2131820808;
			
			public const int kNextIN = 2131820809;
			
			public const int kNoConnectionErrorMessage = 2131820810;
			
			public const int kNoDownloadsAllowedOverWAN = 2131820811;
			
			public const int kNoSectionAvailableIN = 2131820812;
			
			public const int kNoTwitterAccountText = 2131820813;
			
			public const int kNotReadedFilterIN = 2131820814;
			
			public const int kNotSupportedOrientationLandscape = 2131820815;
			
			public const int kNotSupportedOrientationPortrait = 2131820816;
			
			public const int kNumbersButtonIN = 2131820817;
			
			public const int kOfflineButtonTitle = 2131820818;
			
			public const int kOpcionEliminar = 2131820819;
			
			public const int kOpcionNo = 2131820820;
			
			public const int kOpcionReportar = 2131820821;
			
			public const int kOpcionReportarLargo = 2131820822;
			
			public const int kOpcionSi = 2131820823;
			
			public const int kOpenButtonTitle = 2131820824;
			
			public const int kOrderFilterIN = 2131820825;
			
			public const int kPausedStatusText = 2131820826;
			
			public const int kPlainTextForMail = 2131820827;
			
			public const int kPlainTextMailSetting = 2131820828;
			
			public const int kPreviewScreenTitle = 2131820829;
			
			public const int kPreviousIN = 2131820830;
			
			public const int kProgressString = 2131820831;
			
			public const int kPublicationDirUnavaliable = 2131820832;
			
			public const int kPulsaMientrasDescarga = 2131820833;
			
			public const int kPurchasedText = 2131820834;
			
			public const int kRRFaceBookSharingInCourseText = 2131820835;
			
			public const int kRRFaceBookSharingInCourseWaitText = 2131820836;
			
			public const int kRRMailConfigurationErrorText = 2131820837;
			
			public const int kRandomFilterIN = 2131820838;
			
			public const int kReadedFilterIN = 2131820839;
			
			public const int kReadedNoticeIN = 2131820840;
			
			public const int kReadingFilterIN = 2131820841;
			
			public const int kRegisterSubscriptionErrorMessage = 2131820842;
			
			public const int kRemoveButtonTitle = 2131820843;
			
			public const int kReportaComentarioCancelar = 2131820844;
			
			public const int kReportaComentarioEnviar = 2131820845;
			
			public const int kReportaComentarioJustificacion = 2131820846;
			
			public const int kRestoreBuysSubscriptionButtonTitle = 2131820847;
			
			public const int kRestoredPurchasesText = 2131820848;
			
			public const int kRestoredSubscriptionText = 2131820849;
			
			public const int kRestoringPurchasesError = 2131820850;
			
			public const int kSaveArticlesMessagesIN = 2131820851;
			
			public const int kSavedArticlesIN = 2131820852;
			
			public const int kSearchButtonTitle = 2131820853;
			
			public const int kSearchMessageForWindow = 2131820854;
			
			public const int kSearchMessageIN = 2131820855;
			
			public const int kSearchPlaceholder = 2131820856;
			
			public const int kSeguroQuieresBorrar = 2131820857;
			
			public const int kServerErrorLoginWindow = 2131820858;
			
			public const int kSettingsButtonTitle = 2131820859;
			
			public const int kSettingsContactaButtonTitle = 2131820860;
			
			public const int kSettingsContactaMail = 2131820861;
			
			public const int kSettingsContactaText = 2131820862;
			
			public const int kSettingsContactaWindowTitle = 2131820863;
			
			public const int kSettingsFAQButtonTitle = 2131820864;
			
			public const int kSettingsFAQUrl = 2131820865;
			
			public const int kSettingsFAQWindowTitle = 2131820866;
			
			public const int kSettingsLanguageButtonTitle = 2131820867;
			
			public const int kSettingsLanguageErrorNoConection = 2131820868;
			
			public const int kSettingsLanguageText = 2131820869;
			
			public const int kSettingsLanguageWindowTitle = 2131820870;
			
			public const int kSettingsTutorialButtonTitle = 2131820871;
			
			public const int kSettingsTutorialUrl = 2131820872;
			
			public const int kSettingsTutorialWindowTitle = 2131820873;
			
			public const int kShareDownloadError = 2131820874;
			
			public const int kShareViewIos5UnavaliableFunction = 2131820875;
			
			public const int kShareViewSendButtonTitle = 2131820876;
			
			public const int kShareViewUnavaliableFunction = 2131820877;
			
			public const int kShareViewWriteHereYourMessage = 2131820878;
			
			public const int kShowDetailButton = 2131820879;
			
			public const int kStartDownloadErrorMessage = 2131820880;
			
			public const int kStorageUnavaliable = 2131820881;
			
			public const int kStoreFailAlreadyOwned = 2131820882;
			
			public const int kStoreFailDeveloperError = 2131820883;
			
			public const int kStoreFailIndeterminateError = 2131820884;
			
			public const int kStoreFailItemUnavaliable = 2131820885;
			
			public const int kStoreFailNoConnection = 2131820886;
			
			public const int kStoreFailNotOwned = 2131820887;
			
			public const int kStoreFailUserCancelled = 2131820888;
			
			public const int kStoreFailWrongAPI = 2131820889;
			
			public const int kStoredPayloadMismach = 2131820890;
			
			public const int kSubscriptionPurchasedText = 2131820891;
			
			public const int kTextForSubscriptionMessage = 2131820892;
			
			public const int kTitleForAppMessages = 2131820893;
			
			public const int kTitleForCancelButtonOnMessages = 2131820894;
			
			public const int kTitleForErrorMessages = 2131820895;
			
			public const int kTitleForLoginButton = 2131820896;
			
			public const int kTitleForLoginWindow = 2131820897;
			
			public const int kTitleForLogoutButton = 2131820898;
			
			public const int kTitleForOKButtonOnMessages = 2131820899;
			
			public const int kTitleForSubscriptionMessage = 2131820900;
			
			public const int kTitleForWarningMessages = 2131820901;
			
			public const int kTweeterText = 2131820902;
			
			public const int kTweeterTextWithTitle = 2131820903;
			
			public const int kTwitterErrorMessage = 2131820904;
			
			public const int kUnavailableButtonTitle = 2131820905;
			
			public const int kVideoErrorText = 2131820906;
			
			public const int kVideoRemoteErrorText = 2131820907;
			
			public const int kWarningDownloadsAllowedOverWAN = 2131820908;
			
			public const int kWebViewCloseButtonTitle = 2131820909;
			
			public const int klittleHeaderTitleIN = 2131820910;
			
			public const int library_name = 2131820911;
			
			public const int material_clock_display_divider = 2131820912;
			
			public const int material_clock_toggle_content_description = 2131820913;
			
			public const int material_hour_selection = 2131820914;
			
			public const int material_hour_suffix = 2131820915;
			
			public const int material_minute_selection = 2131820916;
			
			public const int material_minute_suffix = 2131820917;
			
			public const int material_motion_easing_accelerated = 2131820918;
			
			public const int material_motion_easing_decelerated = 2131820919;
			
			public const int material_motion_easing_emphasized = 2131820920;
			
			public const int material_motion_easing_linear = 2131820921;
			
			public const int material_motion_easing_standard = 2131820922;
			
			public const int material_slider_range_end = 2131820923;
			
			public const int material_slider_range_start = 2131820924;
			
			public const int material_timepicker_am = 2131820925;
			
			public const int material_timepicker_clock_mode_description = 2131820926;
			
			public const int material_timepicker_hour = 2131820927;
			
			public const int material_timepicker_minute = 2131820928;
			
			public const int material_timepicker_pm = 2131820929;
			
			public const int material_timepicker_select_time = 2131820930;
			
			public const int material_timepicker_text_input_mode_description = 2131820931;
			
			public const int mr_button_content_description = 2131820932;
			
			public const int mr_cast_button_connected = 2131820933;
			
			public const int mr_cast_button_connecting = 2131820934;
			
			public const int mr_cast_button_disconnected = 2131820935;
			
			public const int mr_cast_dialog_title_view_placeholder = 2131820936;
			
			public const int mr_chooser_looking_for_devices = 2131820937;
			
			public const int mr_chooser_searching = 2131820938;
			
			public const int mr_chooser_title = 2131820939;
			
			public const int mr_chooser_wifi_learn_more = 2131820940;
			
			public const int mr_chooser_wifi_warning_description_car = 2131820941;
			
			public const int mr_chooser_wifi_warning_description_phone = 2131820942;
			
			public const int mr_chooser_wifi_warning_description_tablet = 2131820943;
			
			public const int mr_chooser_wifi_warning_description_tv = 2131820944;
			
			public const int mr_chooser_wifi_warning_description_unknown = 2131820945;
			
			public const int mr_chooser_wifi_warning_description_watch = 2131820946;
			
			public const int mr_chooser_zero_routes_found_title = 2131820947;
			
			public const int mr_controller_album_art = 2131820948;
			
			public const int mr_controller_casting_screen = 2131820949;
			
			public const int mr_controller_close_description = 2131820950;
			
			public const int mr_controller_collapse_group = 2131820951;
			
			public const int mr_controller_disconnect = 2131820952;
			
			public const int mr_controller_expand_group = 2131820953;
			
			public const int mr_controller_no_info_available = 2131820954;
			
			public const int mr_controller_no_media_selected = 2131820955;
			
			public const int mr_controller_pause = 2131820956;
			
			public const int mr_controller_play = 2131820957;
			
			public const int mr_controller_stop = 2131820958;
			
			public const int mr_controller_stop_casting = 2131820959;
			
			public const int mr_controller_volume_slider = 2131820960;
			
			public const int mr_dialog_default_group_name = 2131820961;
			
			public const int mr_dialog_groupable_header = 2131820962;
			
			public const int mr_dialog_transferable_header = 2131820963;
			
			public const int mr_system_route_name = 2131820964;
			
			public const int mr_user_route_category_name = 2131820965;
			
			public const int mtrl_badge_numberless_content_description = 2131820966;
			
			public const int mtrl_chip_close_icon_content_description = 2131820967;
			
			public const int mtrl_exceed_max_badge_number_content_description = 2131820968;
			
			public const int mtrl_exceed_max_badge_number_suffix = 2131820969;
			
			public const int mtrl_picker_a11y_next_month = 2131820970;
			
			public const int mtrl_picker_a11y_prev_month = 2131820971;
			
			public const int mtrl_picker_announce_current_selection = 2131820972;
			
			public const int mtrl_picker_cancel = 2131820973;
			
			public const int mtrl_picker_confirm = 2131820974;
			
			public const int mtrl_picker_date_header_selected = 2131820975;
			
			public const int mtrl_picker_date_header_title = 2131820976;
			
			public const int mtrl_picker_date_header_unselected = 2131820977;
			
			public const int mtrl_picker_day_of_week_column_header = 2131820978;
			
			public const int mtrl_picker_invalid_format = 2131820979;
			
			public const int mtrl_picker_invalid_format_example = 2131820980;
			
			public const int mtrl_picker_invalid_format_use = 2131820981;
			
			public const int mtrl_picker_invalid_range = 2131820982;
			
			public const int mtrl_picker_navigate_to_year_description = 2131820983;
			
			public const int mtrl_picker_out_of_range = 2131820984;
			
			public const int mtrl_picker_range_header_only_end_selected = 2131820985;
			
			public const int mtrl_picker_range_header_only_start_selected = 2131820986;
			
			public const int mtrl_picker_range_header_selected = 2131820987;
			
			public const int mtrl_picker_range_header_title = 2131820988;
			
			public const int mtrl_picker_range_header_unselected = 2131820989;
			
			public const int mtrl_picker_save = 2131820990;
			
			public const int mtrl_picker_text_input_date_hint = 2131820991;
			
			public const int mtrl_picker_text_input_date_range_end_hint = 2131820992;
			
			public const int mtrl_picker_text_input_date_range_start_hint = 2131820993;
			
			public const int mtrl_picker_text_input_day_abbr = 2131820994;
			
			public const int mtrl_picker_text_input_month_abbr = 2131820995;
			
			public const int mtrl_picker_text_input_year_abbr = 2131820996;
			
			public const int mtrl_picker_toggle_to_calendar_input_mode = 2131820997;
			
			public const int mtrl_picker_toggle_to_day_selection = 2131820998;
			
			public const int mtrl_picker_toggle_to_text_input_mode = 2131820999;
			
			public const int mtrl_picker_toggle_to_year_selection = 2131821000;
			
			public const int nav_app_bar_navigate_up_description = 2131821001;
			
			public const int nav_app_bar_open_drawer_description = 2131821002;
			
			public const int no = 2131821003;
			
			public const int no_app_compatible = 2131821004;
			
			public const int no_permission_storage = 2131821005;
			
			public const int no_save_pdf = 2131821006;
			
			public const int not_set = 2131821007;
			
			public const int ok = 2131821008;
			
			public const int overflow_tab_title = 2131821009;
			
			public const int password_toggle_content_description = 2131821010;
			
			public const int path_password_eye = 2131821011;
			
			public const int path_password_eye_mask_strike_through = 2131821012;
			
			public const int path_password_eye_mask_visible = 2131821013;
			
			public const int path_password_strike_through = 2131821014;
			
			public const int pick_image_intent_chooser_title = 2131821015;
			
			public const int places_autocomplete_clear_button = 2131821016;
			
			public const int places_autocomplete_label = 2131821017;
			
			public const int places_autocomplete_no_results_for_query = 2131821018;
			
			public const int places_autocomplete_search_hint = 2131821019;
			
			public const int places_cancel = 2131821020;
			
			public const int places_powered_by_google = 2131821021;
			
			public const int places_search_error = 2131821022;
			
			public const int places_try_again = 2131821023;
			
			public const int preference_copied = 2131821024;
			
			public const int project_id = 2131821025;
			
			public const int restart_apply_permission_storage = 2131821026;
			
			public const int save_pdf = 2131821027;
			
			public const int search_menu_title = 2131821028;
			
			public const int status_bar_notification_info_overflow = 2131821029;
			
			public const int summary_collapsed_preference_list = 2131821030;
			
			public const int title_activity_webview = 2131821031;
			
			public const int v7_preference_off = 2131821032;
			
			public const int v7_preference_on = 2131821033;
			
			public const int web_developer = 2131821034;
			
			public const int web_magazine = 2131821035;
			
			public const int ws_action_drawer_content_description = 2131821036;
			
			public const int ws_navigation_drawer_content_description = 2131821037;
			
			public const int yes = 2131821038;
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
	}
}
#pragma warning restore 1591
