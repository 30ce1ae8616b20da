#pragma warning disable 1591

namespace MelmeVel {
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
			global::PCLCrypto.Resource.String.ApplicationName = global::MelmeVel.Resource.String.ApplicationName;
			global::PCLCrypto.Resource.String.Hello = global::MelmeVel.Resource.String.Hello;
			global::PCLStorage.Resource.String.ApplicationName = global::MelmeVel.Resource.String.ApplicationName;
			global::PCLStorage.Resource.String.Hello = global::MelmeVel.Resource.String.Hello;
			global::SQLite.Net.Platform.XamarinAndroid.Resource.String.ApplicationName = global::MelmeVel.Resource.String.ApplicationName;
			global::SQLite.Net.Platform.XamarinAndroid.Resource.String.Hello = global::MelmeVel.Resource.String.Hello;
			global::SQLite.Net.Platform.XamarinAndroidN.Resource.String.ApplicationName = global::MelmeVel.Resource.String.ApplicationName;
			global::SQLite.Net.Platform.XamarinAndroidN.Resource.String.Hello = global::MelmeVel.Resource.String.Hello;
		}
		
		public class Attribute {
			
			// aapt resource value: 0x7f010003
			public const int buttonSize = 2130771971;
			
			// aapt resource value: 0x7f010002
			public const int circleCrop = 2130771970;
			
			// aapt resource value: 0x7f010004
			public const int colorScheme = 2130771972;
			
			// aapt resource value: 0x7f01000d
			public const int font = 2130771981;
			
			// aapt resource value: 0x7f010006
			public const int fontProviderAuthority = 2130771974;
			
			// aapt resource value: 0x7f010009
			public const int fontProviderCerts = 2130771977;
			
			// aapt resource value: 0x7f01000a
			public const int fontProviderFetchStrategy = 2130771978;
			
			// aapt resource value: 0x7f01000b
			public const int fontProviderFetchTimeout = 2130771979;
			
			// aapt resource value: 0x7f010007
			public const int fontProviderPackage = 2130771975;
			
			// aapt resource value: 0x7f010008
			public const int fontProviderQuery = 2130771976;
			
			// aapt resource value: 0x7f01000c
			public const int fontStyle = 2130771980;
			
			// aapt resource value: 0x7f01000e
			public const int fontWeight = 2130771982;
			
			// aapt resource value: 0x7f010001
			public const int imageAspectRatio = 2130771969;
			
			// aapt resource value: 0x7f010000
			public const int imageAspectRatioAdjust = 2130771968;
			
			// aapt resource value: 0x7f010005
			public const int scopeUris = 2130771973;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Boolean {
			
			// aapt resource value: 0x7f090000
			public const int abc_action_bar_embed_tabs = 2131296256;
			
			static Boolean() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean() {
			}
		}
		
		public class Color {
			
			// aapt resource value: 0x7f07001b
			public const int BackgroundActivity = 2131165211;
			
			// aapt resource value: 0x7f07001a
			public const int BackgroundModal = 2131165210;
			
			// aapt resource value: 0x7f07001c
			public const int Header = 2131165212;
			
			// aapt resource value: 0x7f070017
			public const int acellback = 2131165207;
			
			// aapt resource value: 0x7f070018
			public const int acellcolor1 = 2131165208;
			
			// aapt resource value: 0x7f070019
			public const int acellcolor2 = 2131165209;
			
			// aapt resource value: 0x7f07000f
			public const int black = 2131165199;
			
			// aapt resource value: 0x7f070010
			public const int cellback = 2131165200;
			
			// aapt resource value: 0x7f070011
			public const int cellcolor1 = 2131165201;
			
			// aapt resource value: 0x7f070012
			public const int cellcolor2 = 2131165202;
			
			// aapt resource value: 0x7f070015
			public const int cellcolortextoLinea = 2131165205;
			
			// aapt resource value: 0x7f070014
			public const int cellcolortextoSubTitulo = 2131165204;
			
			// aapt resource value: 0x7f070013
			public const int cellcolortextoTitulo = 2131165203;
			
			// aapt resource value: 0x7f07001d
			public const int common_google_signin_btn_text_dark = 2131165213;
			
			// aapt resource value: 0x7f070000
			public const int common_google_signin_btn_text_dark_default = 2131165184;
			
			// aapt resource value: 0x7f070001
			public const int common_google_signin_btn_text_dark_disabled = 2131165185;
			
			// aapt resource value: 0x7f070002
			public const int common_google_signin_btn_text_dark_focused = 2131165186;
			
			// aapt resource value: 0x7f070003
			public const int common_google_signin_btn_text_dark_pressed = 2131165187;
			
			// aapt resource value: 0x7f07001e
			public const int common_google_signin_btn_text_light = 2131165214;
			
			// aapt resource value: 0x7f070004
			public const int common_google_signin_btn_text_light_default = 2131165188;
			
			// aapt resource value: 0x7f070005
			public const int common_google_signin_btn_text_light_disabled = 2131165189;
			
			// aapt resource value: 0x7f070006
			public const int common_google_signin_btn_text_light_focused = 2131165190;
			
			// aapt resource value: 0x7f070007
			public const int common_google_signin_btn_text_light_pressed = 2131165191;
			
			// aapt resource value: 0x7f07001f
			public const int common_google_signin_btn_tint = 2131165215;
			
			// aapt resource value: 0x7f07000b
			public const int notification_action_color_filter = 2131165195;
			
			// aapt resource value: 0x7f07000c
			public const int notification_icon_bg_color = 2131165196;
			
			// aapt resource value: 0x7f070008
			public const int notification_material_background_media_default_color = 2131165192;
			
			// aapt resource value: 0x7f070020
			public const int orange_claro_transparente_75 = 2131165216;
			
			// aapt resource value: 0x7f070009
			public const int primary_text_default_material_dark = 2131165193;
			
			// aapt resource value: 0x7f07000d
			public const int ripple_material_light = 2131165197;
			
			// aapt resource value: 0x7f07000a
			public const int secondary_text_default_material_dark = 2131165194;
			
			// aapt resource value: 0x7f07000e
			public const int secondary_text_default_material_light = 2131165198;
			
			// aapt resource value: 0x7f070016
			public const int splash_background = 2131165206;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Dimension {
			
			// aapt resource value: 0x7f0a0004
			public const int compat_button_inset_horizontal_material = 2131361796;
			
			// aapt resource value: 0x7f0a0005
			public const int compat_button_inset_vertical_material = 2131361797;
			
			// aapt resource value: 0x7f0a0006
			public const int compat_button_padding_horizontal_material = 2131361798;
			
			// aapt resource value: 0x7f0a0007
			public const int compat_button_padding_vertical_material = 2131361799;
			
			// aapt resource value: 0x7f0a0008
			public const int compat_control_corner_material = 2131361800;
			
			// aapt resource value: 0x7f0a0009
			public const int notification_action_icon_size = 2131361801;
			
			// aapt resource value: 0x7f0a000a
			public const int notification_action_text_size = 2131361802;
			
			// aapt resource value: 0x7f0a000b
			public const int notification_big_circle_margin = 2131361803;
			
			// aapt resource value: 0x7f0a0001
			public const int notification_content_margin_start = 2131361793;
			
			// aapt resource value: 0x7f0a000c
			public const int notification_large_icon_height = 2131361804;
			
			// aapt resource value: 0x7f0a000d
			public const int notification_large_icon_width = 2131361805;
			
			// aapt resource value: 0x7f0a0002
			public const int notification_main_column_padding_top = 2131361794;
			
			// aapt resource value: 0x7f0a0003
			public const int notification_media_narrow_margin = 2131361795;
			
			// aapt resource value: 0x7f0a000e
			public const int notification_right_icon_size = 2131361806;
			
			// aapt resource value: 0x7f0a0000
			public const int notification_right_side_padding_top = 2131361792;
			
			// aapt resource value: 0x7f0a000f
			public const int notification_small_icon_background_padding = 2131361807;
			
			// aapt resource value: 0x7f0a0010
			public const int notification_small_icon_size_as_large = 2131361808;
			
			// aapt resource value: 0x7f0a0011
			public const int notification_subtext_size = 2131361809;
			
			// aapt resource value: 0x7f0a0012
			public const int notification_top_pad = 2131361810;
			
			// aapt resource value: 0x7f0a0013
			public const int notification_top_pad_large_text = 2131361811;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int aDetalle = 2130837504;
			
			// aapt resource value: 0x7f02006d
			public const int apptheme_list_selector_holo_dark = 2130837613;
			
			// aapt resource value: 0x7f02006e
			public const int azul_small = 2130837614;
			
			// aapt resource value: 0x7f020001
			public const int bckfin = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int bckgrafico = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int bckinicio = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int bckprocesar = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int bcktareas = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int botonazulcompleto = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int botonazulesqder = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int botonazulesqizq = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int btnbackground = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int btnbackgroundwhite = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int btnbckblue = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int btnbckwhitesell = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int btnbckwhiteselr = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int btnbckwhiteunsell = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int btnbckwhiteunselr = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int btninicio = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int btnruta = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int btntareas = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int Cabecera = 2130837523;
			
			// aapt resource value: 0x7f02006f
			public const int Cancelado = 2130837615;
			
			// aapt resource value: 0x7f020070
			public const int Cancelar = 2130837616;
			
			// aapt resource value: 0x7f020071
			public const int carga = 2130837617;
			
			// aapt resource value: 0x7f020014
			public const int common_full_open_on_phone = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int common_google_signin_btn_icon_dark = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int common_google_signin_btn_icon_dark_focused = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int common_google_signin_btn_icon_dark_normal = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int common_google_signin_btn_icon_dark_normal_background = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int common_google_signin_btn_icon_disabled = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int common_google_signin_btn_icon_light = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int common_google_signin_btn_icon_light_focused = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int common_google_signin_btn_icon_light_normal = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int common_google_signin_btn_icon_light_normal_background = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int common_google_signin_btn_text_dark = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int common_google_signin_btn_text_dark_focused = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int common_google_signin_btn_text_dark_normal = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int common_google_signin_btn_text_dark_normal_background = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int common_google_signin_btn_text_disabled = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int common_google_signin_btn_text_light = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int common_google_signin_btn_text_light_focused = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int common_google_signin_btn_text_light_normal = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int common_google_signin_btn_text_light_normal_background = 2130837542;
			
			// aapt resource value: 0x7f020072
			public const int cumplimentado_99 = 2130837618;
			
			// aapt resource value: 0x7f020027
			public const int CustomSelector = 2130837543;
			
			// aapt resource value: 0x7f020073
			public const int descarga = 2130837619;
			
			// aapt resource value: 0x7f020028
			public const int dialogo = 2130837544;
			
			// aapt resource value: 0x7f020074
			public const int entrega_firmada_9 = 2130837620;
			
			// aapt resource value: 0x7f020029
			public const int FEDER_OFERTA_COMPUTACION = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int finmapa = 2130837546;
			
			// aapt resource value: 0x7f020075
			public const int flecha_arriba = 2130837621;
			
			// aapt resource value: 0x7f02002b
			public const int googleg_disabled_color_18 = 2130837547;
			
			// aapt resource value: 0x7f02002c
			public const int googleg_standard_color_18 = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int Gps = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int Icon = 2130837550;
			
			// aapt resource value: 0x7f020076
			public const int icono_aplicacion = 2130837622;
			
			// aapt resource value: 0x7f02002f
			public const int iconodos = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int IconoPrincipal = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int ImagenCarga = 2130837553;
			
			// aapt resource value: 0x7f020032
			public const int inicio = 2130837554;
			
			// aapt resource value: 0x7f020033
			public const int iniciomapa = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int Interrogacion = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int List_Selector = 2130837557;
			
			// aapt resource value: 0x7f020077
			public const int Logo32 = 2130837623;
			
			// aapt resource value: 0x7f020078
			public const int Logo48 = 2130837624;
			
			// aapt resource value: 0x7f020036
			public const int Logo7681024 = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int LogoAcercaDe = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int logomelmevel = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int mAceptar = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int mapa = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int mBanderaAzul = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public const int mBanderaGris = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public const int mBanderaNegra = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public const int mBanderaRoja = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public const int mBanderaVerde = 2130837567;
			
			// aapt resource value: 0x7f020040
			public const int mCamara = 2130837568;
			
			// aapt resource value: 0x7f020041
			public const int mCamionAzul = 2130837569;
			
			// aapt resource value: 0x7f020042
			public const int mCamionCarga = 2130837570;
			
			// aapt resource value: 0x7f020043
			public const int mCamionDescarga = 2130837571;
			
			// aapt resource value: 0x7f020044
			public const int mCamionRojo = 2130837572;
			
			// aapt resource value: 0x7f020045
			public const int mCamionTransbordo = 2130837573;
			
			// aapt resource value: 0x7f020046
			public const int mCamionVerde = 2130837574;
			
			// aapt resource value: 0x7f020047
			public const int mCancelar = 2130837575;
			
			// aapt resource value: 0x7f020048
			public const int mCerrarTarea = 2130837576;
			
			// aapt resource value: 0x7f020049
			public const int mEliminar = 2130837577;
			
			// aapt resource value: 0x7f02004a
			public const int menu = 2130837578;
			
			// aapt resource value: 0x7f02004b
			public const int mFinalizar = 2130837579;
			
			// aapt resource value: 0x7f02004c
			public const int mImpresora = 2130837580;
			
			// aapt resource value: 0x7f02004d
			public const int mIncidencias = 2130837581;
			
			// aapt resource value: 0x7f02004e
			public const int mModificar = 2130837582;
			
			// aapt resource value: 0x7f02004f
			public const int mNuevoElemento = 2130837583;
			
			// aapt resource value: 0x7f020050
			public const int mResumen = 2130837584;
			
			// aapt resource value: 0x7f020051
			public const int mRetroceder = 2130837585;
			
			// aapt resource value: 0x7f020052
			public const int mTareas = 2130837586;
			
			// aapt resource value: 0x7f020053
			public const int mTransferir = 2130837587;
			
			// aapt resource value: 0x7f020054
			public const int mVisualizar = 2130837588;
			
			// aapt resource value: 0x7f020079
			public const int naranja_small = 2130837625;
			
			// aapt resource value: 0x7f020055
			public const int notification_action_background = 2130837589;
			
			// aapt resource value: 0x7f020056
			public const int notification_bg = 2130837590;
			
			// aapt resource value: 0x7f020057
			public const int notification_bg_low = 2130837591;
			
			// aapt resource value: 0x7f020058
			public const int notification_bg_low_normal = 2130837592;
			
			// aapt resource value: 0x7f020059
			public const int notification_bg_low_pressed = 2130837593;
			
			// aapt resource value: 0x7f02005a
			public const int notification_bg_normal = 2130837594;
			
			// aapt resource value: 0x7f02005b
			public const int notification_bg_normal_pressed = 2130837595;
			
			// aapt resource value: 0x7f02005c
			public const int notification_icon_background = 2130837596;
			
			// aapt resource value: 0x7f02006b
			public const int notification_template_icon_bg = 2130837611;
			
			// aapt resource value: 0x7f02006c
			public const int notification_template_icon_low_bg = 2130837612;
			
			// aapt resource value: 0x7f02005d
			public const int notification_tile_bg = 2130837597;
			
			// aapt resource value: 0x7f02005e
			public const int notify_panel_notification_icon_bg = 2130837598;
			
			// aapt resource value: 0x7f02005f
			public const int OFF = 2130837599;
			
			// aapt resource value: 0x7f020060
			public const int ON = 2130837600;
			
			// aapt resource value: 0x7f020061
			public const int PantallaCarga = 2130837601;
			
			// aapt resource value: 0x7f02007a
			public const int radio_yellow = 2130837626;
			
			// aapt resource value: 0x7f02007b
			public const int recogido_99 = 2130837627;
			
			// aapt resource value: 0x7f02007c
			public const int rojo = 2130837628;
			
			// aapt resource value: 0x7f02007d
			public const int rojo_small = 2130837629;
			
			// aapt resource value: 0x7f02007e
			public const int row_selected = 2130837630;
			
			// aapt resource value: 0x7f020062
			public const int row_selected_background = 2130837602;
			
			// aapt resource value: 0x7f02007f
			public const int select_option = 2130837631;
			
			// aapt resource value: 0x7f020063
			public const int servicios = 2130837603;
			
			// aapt resource value: 0x7f020064
			public const int square150x150logoscale200 = 2130837604;
			
			// aapt resource value: 0x7f020065
			public const int textochat = 2130837605;
			
			// aapt resource value: 0x7f020066
			public const int tfbackground = 2130837606;
			
			// aapt resource value: 0x7f020067
			public const int tfbackgroundblue = 2130837607;
			
			// aapt resource value: 0x7f020080
			public const int TIENES_PENDIENTES_ENVIAR = 2130837632;
			
			// aapt resource value: 0x7f020081
			public const int trafico_9 = 2130837633;
			
			// aapt resource value: 0x7f020068
			public const int Transbordo = 2130837608;
			
			// aapt resource value: 0x7f020069
			public const int Transferir = 2130837609;
			
			// aapt resource value: 0x7f020082
			public const int verde_small = 2130837634;
			
			// aapt resource value: 0x7f02006a
			public const int zoom = 2130837610;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			// aapt resource value: 0x7f0b00c4
			public const int Atras = 2131427524;
			
			// aapt resource value: 0x7f0b0019
			public const int BtActualizar = 2131427353;
			
			// aapt resource value: 0x7f0b00c5
			public const int BtMovildataKmIni = 2131427525;
			
			// aapt resource value: 0x7f0b00c6
			public const int BtnAceptar = 2131427526;
			
			// aapt resource value: 0x7f0b00c7
			public const int BtnSolicitarVisita = 2131427527;
			
			// aapt resource value: 0x7f0b00c8
			public const int CabeceraTitulo = 2131427528;
			
			// aapt resource value: 0x7f0b00c9
			public const int CabeceraTxtKm = 2131427529;
			
			// aapt resource value: 0x7f0b00ca
			public const int CancelBtn = 2131427530;
			
			// aapt resource value: 0x7f0b002b
			public const int CodigoServicio = 2131427371;
			
			// aapt resource value: 0x7f0b002c
			public const int CodigoTarea = 2131427372;
			
			// aapt resource value: 0x7f0b0033
			public const int Detalle = 2131427379;
			
			// aapt resource value: 0x7f0b00cb
			public const int DetalleIncidenciaTxtFEcha = 2131427531;
			
			// aapt resource value: 0x7f0b00cc
			public const int DetalleIncidenciaTxtHora = 2131427532;
			
			// aapt resource value: 0x7f0b00cd
			public const int DetalleIncidenciaTxtImporte = 2131427533;
			
			// aapt resource value: 0x7f0b00ce
			public const int DetalleIncidenciaTxtObservaciones = 2131427534;
			
			// aapt resource value: 0x7f0b00cf
			public const int DetalleIncidenciasSpinnerAsociadasA = 2131427535;
			
			// aapt resource value: 0x7f0b00d0
			public const int DetalleIncidenciasSpinnerTiposIncidenciasa = 2131427536;
			
			// aapt resource value: 0x7f0b00d1
			public const int DetalleIncidenciasbtCrearIncidencia = 2131427537;
			
			// aapt resource value: 0x7f0b00d2
			public const int DetalleIncidenciasbtEditarIncidencia = 2131427538;
			
			// aapt resource value: 0x7f0b00d3
			public const int DetalleIncidenciasbtEliminarIncidencia = 2131427539;
			
			// aapt resource value: 0x7f0b00d4
			public const int DocControl_lblCodigoServicio = 2131427540;
			
			// aapt resource value: 0x7f0b00d5
			public const int DocControl_lblCodigoTarea = 2131427541;
			
			// aapt resource value: 0x7f0b00d6
			public const int DocControl_lblDatos = 2131427542;
			
			// aapt resource value: 0x7f0b005e
			public const int EditMenuOculto = 2131427422;
			
			// aapt resource value: 0x7f0b001f
			public const int Image = 2131427359;
			
			// aapt resource value: 0x7f0b0027
			public const int ImageBandera = 2131427367;
			
			// aapt resource value: 0x7f0b0028
			public const int ImageGd = 2131427368;
			
			// aapt resource value: 0x7f0b0029
			public const int ImageIncidencias = 2131427369;
			
			// aapt resource value: 0x7f0b0020
			public const int ImageTransbordo = 2131427360;
			
			// aapt resource value: 0x7f0b00d7
			public const int Imagenes_Lista_ListView01 = 2131427543;
			
			// aapt resource value: 0x7f0b00d8
			public const int Imagenes_Zoom_Fecha = 2131427544;
			
			// aapt resource value: 0x7f0b00d9
			public const int Imagenes_Zoom_Imagen = 2131427545;
			
			// aapt resource value: 0x7f0b00da
			public const int Imagenes_Zoom_Titulo = 2131427546;
			
			// aapt resource value: 0x7f0b00db
			public const int Imagenes_Zoom_Transferido = 2131427547;
			
			// aapt resource value: 0x7f0b00dc
			public const int Imagenes_Zoom_btContinuar = 2131427548;
			
			// aapt resource value: 0x7f0b00dd
			public const int ImgZalsatec = 2131427549;
			
			// aapt resource value: 0x7f0b00de
			public const int MensajeError = 2131427550;
			
			// aapt resource value: 0x7f0b00df
			public const int MenuTareasChecking = 2131427551;
			
			// aapt resource value: 0x7f0b00e0
			public const int MenuTareasDocControl = 2131427552;
			
			// aapt resource value: 0x7f0b00e1
			public const int MenuTareasFin = 2131427553;
			
			// aapt resource value: 0x7f0b00e2
			public const int MenuTareasIniciar = 2131427554;
			
			// aapt resource value: 0x7f0b00e3
			public const int MenuTareasRetroceder = 2131427555;
			
			// aapt resource value: 0x7f0b00e4
			public const int MenuTareasSalida = 2131427556;
			
			// aapt resource value: 0x7f0b00e5
			public const int MenuTareasSetLLegada = 2131427557;
			
			// aapt resource value: 0x7f0b00e6
			public const int Servicio_Derecha = 2131427558;
			
			// aapt resource value: 0x7f0b00e7
			public const int Servicio_Izquierda = 2131427559;
			
			// aapt resource value: 0x7f0b00e8
			public const int SincroActivity = 2131427560;
			
			// aapt resource value: 0x7f0b00e9
			public const int SpinnerImpresora = 2131427561;
			
			// aapt resource value: 0x7f0b0021
			public const int Text = 2131427361;
			
			// aapt resource value: 0x7f0b0022
			public const int Text1 = 2131427362;
			
			// aapt resource value: 0x7f0b0023
			public const int Text2 = 2131427363;
			
			// aapt resource value: 0x7f0b0024
			public const int Text3 = 2131427364;
			
			// aapt resource value: 0x7f0b0025
			public const int Text4 = 2131427365;
			
			// aapt resource value: 0x7f0b0026
			public const int Text5 = 2131427366;
			
			// aapt resource value: 0x7f0b005a
			public const int TxtCodigo = 2131427418;
			
			// aapt resource value: 0x7f0b0059
			public const int TxtEmpresa = 2131427417;
			
			// aapt resource value: 0x7f0b004c
			public const int TxtFecha = 2131427404;
			
			// aapt resource value: 0x7f0b004d
			public const int TxtHora = 2131427405;
			
			// aapt resource value: 0x7f0b0056
			public const int TxtImporte = 2131427414;
			
			// aapt resource value: 0x7f0b00ea
			public const int TxtMenuOculto = 2131427562;
			
			// aapt resource value: 0x7f0b00eb
			public const int TxtMovil = 2131427563;
			
			// aapt resource value: 0x7f0b0057
			public const int TxtObservaciones = 2131427415;
			
			// aapt resource value: 0x7f0b00ec
			public const int TxtPassword = 2131427564;
			
			// aapt resource value: 0x7f0b005b
			public const int TxtTelefono = 2131427419;
			
			// aapt resource value: 0x7f0b008b
			public const int Txtkm = 2131427467;
			
			// aapt resource value: 0x7f0b00ed
			public const int accioncalendario = 2131427565;
			
			// aapt resource value: 0x7f0b00ee
			public const int accionfin = 2131427566;
			
			// aapt resource value: 0x7f0b00ef
			public const int accioninicio = 2131427567;
			
			// aapt resource value: 0x7f0b00f0
			public const int accionruta = 2131427568;
			
			// aapt resource value: 0x7f0b006f
			public const int action0 = 2131427439;
			
			// aapt resource value: 0x7f0b006c
			public const int action_container = 2131427436;
			
			// aapt resource value: 0x7f0b0073
			public const int action_divider = 2131427443;
			
			// aapt resource value: 0x7f0b006d
			public const int action_image = 2131427437;
			
			// aapt resource value: 0x7f0b006e
			public const int action_text = 2131427438;
			
			// aapt resource value: 0x7f0b007d
			public const int actions = 2131427453;
			
			// aapt resource value: 0x7f0b0005
			public const int adjust_height = 2131427333;
			
			// aapt resource value: 0x7f0b0006
			public const int adjust_width = 2131427334;
			
			// aapt resource value: 0x7f0b000e
			public const int @async = 2131427342;
			
			// aapt resource value: 0x7f0b000b
			public const int auto = 2131427339;
			
			// aapt resource value: 0x7f0b000f
			public const int blocking = 2131427343;
			
			// aapt resource value: 0x7f0b001b
			public const int btAceptar = 2131427355;
			
			// aapt resource value: 0x7f0b001c
			public const int btCancelar = 2131427356;
			
			// aapt resource value: 0x7f0b00f1
			public const int btDesbloqueo = 2131427569;
			
			// aapt resource value: 0x7f0b008f
			public const int btDetalles = 2131427471;
			
			// aapt resource value: 0x7f0b003f
			public const int btEditar = 2131427391;
			
			// aapt resource value: 0x7f0b0040
			public const int btEliminar = 2131427392;
			
			// aapt resource value: 0x7f0b003d
			public const int btExistente = 2131427389;
			
			// aapt resource value: 0x7f0b0062
			public const int btFin = 2131427426;
			
			// aapt resource value: 0x7f0b003e
			public const int btFoto = 2131427390;
			
			// aapt resource value: 0x7f0b00f2
			public const int btFotografiar = 2131427570;
			
			// aapt resource value: 0x7f0b0090
			public const int btImagenes = 2131427472;
			
			// aapt resource value: 0x7f0b0034
			public const int btImprimir = 2131427380;
			
			// aapt resource value: 0x7f0b0030
			public const int btImprimirTxt = 2131427376;
			
			// aapt resource value: 0x7f0b0061
			public const int btInicio = 2131427425;
			
			// aapt resource value: 0x7f0b008c
			public const int btMovildataKm = 2131427468;
			
			// aapt resource value: 0x7f0b0091
			public const int btMultas = 2131427473;
			
			// aapt resource value: 0x7f0b005d
			public const int btPruebas = 2131427421;
			
			// aapt resource value: 0x7f0b0063
			public const int btResultados = 2131427427;
			
			// aapt resource value: 0x7f0b0092
			public const int btRuta = 2131427474;
			
			// aapt resource value: 0x7f0b00f3
			public const int btSeleccFoto = 2131427571;
			
			// aapt resource value: 0x7f0b0060
			public const int btTareas = 2131427424;
			
			// aapt resource value: 0x7f0b0048
			public const int btcerrar = 2131427400;
			
			// aapt resource value: 0x7f0b00f4
			public const int btnImprimir = 2131427572;
			
			// aapt resource value: 0x7f0b00f5
			public const int btnImprimirTxt = 2131427573;
			
			// aapt resource value: 0x7f0b005c
			public const int btoAceptar = 2131427420;
			
			// aapt resource value: 0x7f0b0018
			public const int btweb = 2131427352;
			
			// aapt resource value: 0x7f0b00f6
			public const int buttonCancel = 2131427574;
			
			// aapt resource value: 0x7f0b00f7
			public const int buttonSaveAndClose = 2131427575;
			
			// aapt resource value: 0x7f0b00f8
			public const int buttonUPdate = 2131427576;
			
			// aapt resource value: 0x7f0b00f9
			public const int buttoncancel = 2131427577;
			
			// aapt resource value: 0x7f0b002d
			public const int cabeceraImpresora = 2131427373;
			
			// aapt resource value: 0x7f0b00a0
			public const int cabeceracontacto = 2131427488;
			
			// aapt resource value: 0x7f0b0016
			public const int cabecerafechas = 2131427350;
			
			// aapt resource value: 0x7f0b0084
			public const int cabecerahoras = 2131427460;
			
			// aapt resource value: 0x7f0b0087
			public const int cabecerakilometros = 2131427463;
			
			// aapt resource value: 0x7f0b009e
			public const int cabeceralugar = 2131427486;
			
			// aapt resource value: 0x7f0b001e
			public const int calendarView1 = 2131427358;
			
			// aapt resource value: 0x7f0b0070
			public const int cancel_action = 2131427440;
			
			// aapt resource value: 0x7f0b0078
			public const int chronometer = 2131427448;
			
			// aapt resource value: 0x7f0b00a1
			public const int contacto = 2131427489;
			
			// aapt resource value: 0x7f0b000c
			public const int dark = 2131427340;
			
			// aapt resource value: 0x7f0b0098
			public const int datos_generales = 2131427480;
			
			// aapt resource value: 0x7f0b00a3
			public const int datos_mercancia = 2131427491;
			
			// aapt resource value: 0x7f0b00ae
			public const int documentos = 2131427502;
			
			// aapt resource value: 0x7f0b0047
			public const int editObservaciones = 2131427399;
			
			// aapt resource value: 0x7f0b007f
			public const int end_padder = 2131427455;
			
			// aapt resource value: 0x7f0b009a
			public const int fecha = 2131427482;
			
			// aapt resource value: 0x7f0b0083
			public const int fechafin = 2131427459;
			
			// aapt resource value: 0x7f0b0082
			public const int fechainicio = 2131427458;
			
			// aapt resource value: 0x7f0b009c
			public const int fin = 2131427484;
			
			// aapt resource value: 0x7f0b0010
			public const int forever = 2131427344;
			
			// aapt resource value: 0x7f0b00fa
			public const int form_container = 2131427578;
			
			// aapt resource value: 0x7f0b0096
			public const int fragmentContainer = 2131427478;
			
			// aapt resource value: 0x7f0b0038
			public const int gps = 2131427384;
			
			// aapt resource value: 0x7f0b0035
			public const int gridLayout1 = 2131427381;
			
			// aapt resource value: 0x7f0b0086
			public const int horafin = 2131427462;
			
			// aapt resource value: 0x7f0b0085
			public const int horainicio = 2131427461;
			
			// aapt resource value: 0x7f0b007a
			public const int icon = 2131427450;
			
			// aapt resource value: 0x7f0b007e
			public const int icon_group = 2131427454;
			
			// aapt resource value: 0x7f0b0008
			public const int icon_only = 2131427336;
			
			// aapt resource value: 0x7f0b00fb
			public const int imGpsActivo = 2131427579;
			
			// aapt resource value: 0x7f0b0014
			public const int imageFeder = 2131427348;
			
			// aapt resource value: 0x7f0b00fc
			public const int imageGps = 2131427580;
			
			// aapt resource value: 0x7f0b00fd
			public const int imageMenuPrincipal = 2131427581;
			
			// aapt resource value: 0x7f0b00fe
			public const int imageTransferir = 2131427582;
			
			// aapt resource value: 0x7f0b0015
			public const int imageView1 = 2131427349;
			
			// aapt resource value: 0x7f0b00ff
			public const int imageView2 = 2131427583;
			
			// aapt resource value: 0x7f0b0100
			public const int imageViewGeneral = 2131427584;
			
			// aapt resource value: 0x7f0b0101
			public const int imageViewGeneral1 = 2131427585;
			
			// aapt resource value: 0x7f0b0102
			public const int imageViewGeneral2 = 2131427586;
			
			// aapt resource value: 0x7f0b0103
			public const int imageViewGeneral3 = 2131427587;
			
			// aapt resource value: 0x7f0b0104
			public const int imageViewIconoEstadoServicio = 2131427588;
			
			// aapt resource value: 0x7f0b0105
			public const int imagenes_Lista_btAtras = 2131427589;
			
			// aapt resource value: 0x7f0b0106
			public const int imagenes_Lista_btEditar = 2131427590;
			
			// aapt resource value: 0x7f0b0107
			public const int imagenes_Lista_btEliminar = 2131427591;
			
			// aapt resource value: 0x7f0b0108
			public const int imbTRuta = 2131427592;
			
			// aapt resource value: 0x7f0b0109
			public const int imgDetalleTarea = 2131427593;
			
			// aapt resource value: 0x7f0b010a
			public const int imgIncidencia = 2131427594;
			
			// aapt resource value: 0x7f0b010b
			public const int imgRed = 2131427595;
			
			// aapt resource value: 0x7f0b010c
			public const int imgTareaImagenes = 2131427596;
			
			// aapt resource value: 0x7f0b010d
			public const int imgTransferenciaDatos = 2131427597;
			
			// aapt resource value: 0x7f0b010e
			public const int imgTransmitir = 2131427598;
			
			// aapt resource value: 0x7f0b010f
			public const int imgbTareaCambioEstado = 2131427599;
			
			// aapt resource value: 0x7f0b003b
			public const int imgtitulod = 2131427387;
			
			// aapt resource value: 0x7f0b0036
			public const int imgtituloi = 2131427382;
			
			// aapt resource value: 0x7f0b0079
			public const int info = 2131427449;
			
			// aapt resource value: 0x7f0b009b
			public const int inicio = 2131427483;
			
			// aapt resource value: 0x7f0b0011
			public const int italic = 2131427345;
			
			// aapt resource value: 0x7f0b00bd
			public const int item1 = 2131427517;
			
			// aapt resource value: 0x7f0b00be
			public const int item2 = 2131427518;
			
			// aapt resource value: 0x7f0b00bf
			public const int item3 = 2131427519;
			
			// aapt resource value: 0x7f0b00c3
			public const int item4 = 2131427523;
			
			// aapt resource value: 0x7f0b00c2
			public const int item5 = 2131427522;
			
			// aapt resource value: 0x7f0b00c0
			public const int item6 = 2131427520;
			
			// aapt resource value: 0x7f0b00c1
			public const int item7 = 2131427521;
			
			// aapt resource value: 0x7f0b00bc
			public const int item8 = 2131427516;
			
			// aapt resource value: 0x7f0b00b1
			public const int itemAceptar = 2131427505;
			
			// aapt resource value: 0x7f0b00b3
			public const int itemCambio1 = 2131427507;
			
			// aapt resource value: 0x7f0b00b4
			public const int itemCambio2 = 2131427508;
			
			// aapt resource value: 0x7f0b00b5
			public const int itemCambio3 = 2131427509;
			
			// aapt resource value: 0x7f0b00b6
			public const int itemCambio4 = 2131427510;
			
			// aapt resource value: 0x7f0b00b7
			public const int itemCambio5 = 2131427511;
			
			// aapt resource value: 0x7f0b00b8
			public const int itemCambio6 = 2131427512;
			
			// aapt resource value: 0x7f0b00b9
			public const int itemCambio7 = 2131427513;
			
			// aapt resource value: 0x7f0b00ba
			public const int itemCambio8 = 2131427514;
			
			// aapt resource value: 0x7f0b00bb
			public const int itemCambio9 = 2131427515;
			
			// aapt resource value: 0x7f0b00b2
			public const int itemCancelar = 2131427506;
			
			// aapt resource value: 0x7f0b0089
			public const int kmfin = 2131427465;
			
			// aapt resource value: 0x7f0b0088
			public const int kminicio = 2131427464;
			
			// aapt resource value: 0x7f0b0044
			public const int lblborrar = 2131427396;
			
			// aapt resource value: 0x7f0b0067
			public const int lbldetalles = 2131427431;
			
			// aapt resource value: 0x7f0b0043
			public const int lbleditar = 2131427395;
			
			// aapt resource value: 0x7f0b0041
			public const int lblestado = 2131427393;
			
			// aapt resource value: 0x7f0b0066
			public const int lblfin = 2131427430;
			
			// aapt resource value: 0x7f0b0042
			public const int lblgaleria = 2131427394;
			
			// aapt resource value: 0x7f0b0093
			public const int lblimagen = 2131427475;
			
			// aapt resource value: 0x7f0b0094
			public const int lblindicencias = 2131427476;
			
			// aapt resource value: 0x7f0b0065
			public const int lblinicio = 2131427429;
			
			// aapt resource value: 0x7f0b0095
			public const int lblruta = 2131427477;
			
			// aapt resource value: 0x7f0b0064
			public const int lbltareas = 2131427428;
			
			// aapt resource value: 0x7f0b004a
			public const int lbnueva = 2131427402;
			
			// aapt resource value: 0x7f0b000d
			public const int light = 2131427341;
			
			// aapt resource value: 0x7f0b0000
			public const int line1 = 2131427328;
			
			// aapt resource value: 0x7f0b0001
			public const int line3 = 2131427329;
			
			// aapt resource value: 0x7f0b001a
			public const int linearLayout1 = 2131427354;
			
			// aapt resource value: 0x7f0b001d
			public const int linearLayout2 = 2131427357;
			
			// aapt resource value: 0x7f0b0110
			public const int listTareas = 2131427600;
			
			// aapt resource value: 0x7f0b003c
			public const int listaimagenes = 2131427388;
			
			// aapt resource value: 0x7f0b0049
			public const int listaincidencias = 2131427401;
			
			// aapt resource value: 0x7f0b005f
			public const int listaservicios = 2131427423;
			
			// aapt resource value: 0x7f0b008e
			public const int listatareas = 2131427470;
			
			// aapt resource value: 0x7f0b0111
			public const int listview = 2131427601;
			
			// aapt resource value: 0x7f0b0058
			public const int llPrincipal = 2131427416;
			
			// aapt resource value: 0x7f0b009f
			public const int lugar = 2131427487;
			
			// aapt resource value: 0x7f0b0072
			public const int media_actions = 2131427442;
			
			// aapt resource value: 0x7f0b0112
			public const int menAcercaDe = 2131427602;
			
			// aapt resource value: 0x7f0b0113
			public const int menActualizarEstado = 2131427603;
			
			// aapt resource value: 0x7f0b0114
			public const int menActualizarServicios = 2131427604;
			
			// aapt resource value: 0x7f0b0115
			public const int menSalir = 2131427605;
			
			// aapt resource value: 0x7f0b0116
			public const int mnAceptarServicio = 2131427606;
			
			// aapt resource value: 0x7f0b0117
			public const int mnActualizar = 2131427607;
			
			// aapt resource value: 0x7f0b0118
			public const int mnCopiarRutaPublica = 2131427608;
			
			// aapt resource value: 0x7f0b0119
			public const int mnEsBorrarTodosServicios = 2131427609;
			
			// aapt resource value: 0x7f0b011a
			public const int mnRechazarServicio = 2131427610;
			
			// aapt resource value: 0x7f0b00a6
			public const int nomenv1 = 2131427494;
			
			// aapt resource value: 0x7f0b00ab
			public const int nomenv2 = 2131427499;
			
			// aapt resource value: 0x7f0b00a4
			public const int nommer1 = 2131427492;
			
			// aapt resource value: 0x7f0b00a9
			public const int nommer2 = 2131427497;
			
			// aapt resource value: 0x7f0b0007
			public const int none = 2131427335;
			
			// aapt resource value: 0x7f0b0012
			public const int normal = 2131427346;
			
			// aapt resource value: 0x7f0b007c
			public const int notification_background = 2131427452;
			
			// aapt resource value: 0x7f0b0075
			public const int notification_main_column = 2131427445;
			
			// aapt resource value: 0x7f0b0074
			public const int notification_main_column_container = 2131427444;
			
			// aapt resource value: 0x7f0b00a7
			public const int numenv1 = 2131427495;
			
			// aapt resource value: 0x7f0b00ac
			public const int numenv2 = 2131427500;
			
			// aapt resource value: 0x7f0b00a5
			public const int peso1 = 2131427493;
			
			// aapt resource value: 0x7f0b00aa
			public const int peso2 = 2131427498;
			
			// aapt resource value: 0x7f0b009d
			public const int real = 2131427485;
			
			// aapt resource value: 0x7f0b003a
			public const int red = 2131427386;
			
			// aapt resource value: 0x7f0b00a2
			public const int referencia = 2131427490;
			
			// aapt resource value: 0x7f0b011b
			public const int rejilla = 2131427611;
			
			// aapt resource value: 0x7f0b007b
			public const int right_icon = 2131427451;
			
			// aapt resource value: 0x7f0b0076
			public const int right_side = 2131427446;
			
			// aapt resource value: 0x7f0b00b0
			public const int rounded_corners = 2131427504;
			
			// aapt resource value: 0x7f0b0013
			public const int scrollView = 2131427347;
			
			// aapt resource value: 0x7f0b0097
			public const int scrollView1 = 2131427479;
			
			// aapt resource value: 0x7f0b002a
			public const int scrollView2 = 2131427370;
			
			// aapt resource value: 0x7f0b0046
			public const int spinner1 = 2131427398;
			
			// aapt resource value: 0x7f0b0053
			public const int spinner2 = 2131427411;
			
			// aapt resource value: 0x7f0b002e
			public const int spinnerImpresora = 2131427374;
			
			// aapt resource value: 0x7f0b011c
			public const int spinnerTiposGd = 2131427612;
			
			// aapt resource value: 0x7f0b0009
			public const int standard = 2131427337;
			
			// aapt resource value: 0x7f0b0071
			public const int status_bar_latest_event_content = 2131427441;
			
			// aapt resource value: 0x7f0b008d
			public const int switch1 = 2131427469;
			
			// aapt resource value: 0x7f0b004e
			public const int tableLayout1 = 2131427406;
			
			// aapt resource value: 0x7f0b0068
			public const int tableLayout3 = 2131427432;
			
			// aapt resource value: 0x7f0b004f
			public const int tableRow1 = 2131427407;
			
			// aapt resource value: 0x7f0b0069
			public const int tableRow12 = 2131427433;
			
			// aapt resource value: 0x7f0b0051
			public const int tableRow2 = 2131427409;
			
			// aapt resource value: 0x7f0b0055
			public const int tableRow3 = 2131427413;
			
			// aapt resource value: 0x7f0b0054
			public const int tableRow4 = 2131427412;
			
			// aapt resource value: 0x7f0b0050
			public const int tableRow5 = 2131427408;
			
			// aapt resource value: 0x7f0b0002
			public const int text = 2131427330;
			
			// aapt resource value: 0x7f0b0003
			public const int text2 = 2131427331;
			
			// aapt resource value: 0x7f0b0017
			public const int textView = 2131427351;
			
			// aapt resource value: 0x7f0b0045
			public const int textView1 = 2131427397;
			
			// aapt resource value: 0x7f0b0031
			public const int textView2 = 2131427377;
			
			// aapt resource value: 0x7f0b0052
			public const int textView3 = 2131427410;
			
			// aapt resource value: 0x7f0b0080
			public const int textView4 = 2131427456;
			
			// aapt resource value: 0x7f0b0077
			public const int time = 2131427447;
			
			// aapt resource value: 0x7f0b011d
			public const int timePicker = 2131427613;
			
			// aapt resource value: 0x7f0b0081
			public const int timePicker1 = 2131427457;
			
			// aapt resource value: 0x7f0b0099
			public const int tipo = 2131427481;
			
			// aapt resource value: 0x7f0b0004
			public const int title = 2131427332;
			
			// aapt resource value: 0x7f0b0039
			public const int transferir = 2131427385;
			
			// aapt resource value: 0x7f0b011e
			public const int tvDescripProdesdor = 2131427614;
			
			// aapt resource value: 0x7f0b006a
			public const int txtCaption = 2131427434;
			
			// aapt resource value: 0x7f0b011f
			public const int txtLinea1 = 2131427615;
			
			// aapt resource value: 0x7f0b0120
			public const int txtLinea2 = 2131427616;
			
			// aapt resource value: 0x7f0b0121
			public const int txtLinea3 = 2131427617;
			
			// aapt resource value: 0x7f0b006b
			public const int txtMensaje = 2131427435;
			
			// aapt resource value: 0x7f0b002f
			public const int txtNombreImpresora = 2131427375;
			
			// aapt resource value: 0x7f0b0122
			public const int txtNombreImpresoraPdf = 2131427618;
			
			// aapt resource value: 0x7f0b0123
			public const int txtObservaciones = 2131427619;
			
			// aapt resource value: 0x7f0b0124
			public const int txtSubtitulo = 2131427620;
			
			// aapt resource value: 0x7f0b0125
			public const int txtTexto = 2131427621;
			
			// aapt resource value: 0x7f0b0037
			public const int txtTitulo = 2131427383;
			
			// aapt resource value: 0x7f0b0126
			public const int txt_Estadisticas_FechaEntrada = 2131427622;
			
			// aapt resource value: 0x7f0b0127
			public const int txt_Estadisticas_Horacarga = 2131427623;
			
			// aapt resource value: 0x7f0b0128
			public const int txt_Estadisticas_Horaentrada = 2131427624;
			
			// aapt resource value: 0x7f0b0129
			public const int txt_Estadisticas_fechacarga = 2131427625;
			
			// aapt resource value: 0x7f0b012a
			public const int txt_Estadisticas_kfinal = 2131427626;
			
			// aapt resource value: 0x7f0b012b
			public const int txt_Estadisticas_kinicial = 2131427627;
			
			// aapt resource value: 0x7f0b012c
			public const int txtcabecera = 2131427628;
			
			// aapt resource value: 0x7f0b004b
			public const int txtdatosincidencia = 2131427403;
			
			// aapt resource value: 0x7f0b0032
			public const int txtincidencias = 2131427378;
			
			// aapt resource value: 0x7f0b008a
			public const int txtmensaje = 2131427466;
			
			// aapt resource value: 0x7f0b00a8
			public const int volumen1 = 2131427496;
			
			// aapt resource value: 0x7f0b00ad
			public const int volumen2 = 2131427501;
			
			// aapt resource value: 0x7f0b00af
			public const int webview = 2131427503;
			
			// aapt resource value: 0x7f0b000a
			public const int wide = 2131427338;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Integer {
			
			// aapt resource value: 0x7f060001
			public const int cancel_button_image_alpha = 2131099649;
			
			// aapt resource value: 0x7f060000
			public const int google_play_services_version = 2131099648;
			
			// aapt resource value: 0x7f060002
			public const int status_bar_notification_info_maxnum = 2131099650;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 0x7f030000
			public const int AboutAlrator = 2130903040;
			
			// aapt resource value: 0x7f03002d
			public const int AboutDravinix = 2130903085;
			
			// aapt resource value: 0x7f03002e
			public const int bloqueo = 2130903086;
			
			// aapt resource value: 0x7f030001
			public const int Calendario = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int CustomView = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int CustomViewGD = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int CustomViewIndicencias = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int CustomViewTareas = 2130903045;
			
			// aapt resource value: 0x7f03002f
			public const int DocControl = 2130903087;
			
			// aapt resource value: 0x7f030006
			public const int DocumentoControl = 2130903046;
			
			// aapt resource value: 0x7f030030
			public const int fragment_PoitingIniciarFinalizar = 2130903088;
			
			// aapt resource value: 0x7f030031
			public const int fragment_servicios_notificaciones = 2130903089;
			
			// aapt resource value: 0x7f030007
			public const int header = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int HeaderImagenes = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int HeaderTareas = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int Imagenes_Lista = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int Imagenes_SeleccionGD = 2130903051;
			
			// aapt resource value: 0x7f030032
			public const int Imagenes_zoom = 2130903090;
			
			// aapt resource value: 0x7f03000c
			public const int Imagenes_zoomCustomView = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int Incidencias = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int Incidencias_Detalle = 2130903054;
			
			// aapt resource value: 0x7f030033
			public const int Incidencias_Lista = 2130903091;
			
			// aapt resource value: 0x7f03000f
			public const int login = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int Main = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int MenuPrincipal = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int MessageBox = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int notification_action = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int notification_action_tombstone = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int notification_media_action = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int notification_media_cancel_action = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int notification_template_big_media = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int notification_template_big_media_custom = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int notification_template_big_media_narrow = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int notification_template_big_media_narrow_custom = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int notification_template_custom_big = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int notification_template_icon_group = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int notification_template_lines_media = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int notification_template_media = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int notification_template_media_custom = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int notification_template_part_chronometer = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int notification_template_part_time = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int PantallaCierre = 2130903074;
			
			// aapt resource value: 0x7f030034
			public const int RowDocumentos = 2130903092;
			
			// aapt resource value: 0x7f030035
			public const int RowIncidencias = 2130903093;
			
			// aapt resource value: 0x7f030036
			public const int RowServicios = 2130903094;
			
			// aapt resource value: 0x7f030037
			public const int RowTareas = 2130903095;
			
			// aapt resource value: 0x7f030038
			public const int SeleccionGD = 2130903096;
			
			// aapt resource value: 0x7f030023
			public const int SeleccionTiempo = 2130903075;
			
			// aapt resource value: 0x7f030024
			public const int Servicios_Estadisticas = 2130903076;
			
			// aapt resource value: 0x7f030025
			public const int Servicios_IniciarFinalizar = 2130903077;
			
			// aapt resource value: 0x7f030039
			public const int SplashScreen = 2130903097;
			
			// aapt resource value: 0x7f030026
			public const int Tarea_Estado = 2130903078;
			
			// aapt resource value: 0x7f030027
			public const int Tarea_EstadoMultiple = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int Tareas = 2130903080;
			
			// aapt resource value: 0x7f030029
			public const int Tareas_detalles = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public const int Tareas_detalles_general = 2130903082;
			
			// aapt resource value: 0x7f03002b
			public const int Tareas_detalles_mercancias = 2130903083;
			
			// aapt resource value: 0x7f03003a
			public const int verTarea_principal = 2130903098;
			
			// aapt resource value: 0x7f03002c
			public const int webChecking = 2130903084;
			
			// aapt resource value: 0x7f03003b
			public const int webview = 2130903099;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class Menu {
			
			// aapt resource value: 0x7f0c0003
			public const int MenuTareas = 2131492867;
			
			// aapt resource value: 0x7f0c0004
			public const int menu_aceptar_rechazar = 2131492868;
			
			// aapt resource value: 0x7f0c0005
			public const int menu_popup = 2131492869;
			
			// aapt resource value: 0x7f0c0000
			public const int popup_AceptarServicio = 2131492864;
			
			// aapt resource value: 0x7f0c0001
			public const int popup_CambioEstado = 2131492865;
			
			// aapt resource value: 0x7f0c0002
			public const int popup_menu = 2131492866;
			
			static Menu() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f05001b
			public const int ApplicationName = 2131034139;
			
			// aapt resource value: 0x7f05001c
			public const int AsociadoA = 2131034140;
			
			// aapt resource value: 0x7f05001e
			public const int EditEmpresa = 2131034142;
			
			// aapt resource value: 0x7f050020
			public const int EditPassword = 2131034144;
			
			// aapt resource value: 0x7f05001f
			public const int EditUsuario = 2131034143;
			
			// aapt resource value: 0x7f05001a
			public const int Hello = 2131034138;
			
			// aapt resource value: 0x7f05001d
			public const int SeleccionarIncidencia = 2131034141;
			
			// aapt resource value: 0x7f050021
			public const int btAcceder = 2131034145;
			
			// aapt resource value: 0x7f050008
			public const int common_google_play_services_enable_button = 2131034120;
			
			// aapt resource value: 0x7f050009
			public const int common_google_play_services_enable_text = 2131034121;
			
			// aapt resource value: 0x7f05000a
			public const int common_google_play_services_enable_title = 2131034122;
			
			// aapt resource value: 0x7f05000b
			public const int common_google_play_services_install_button = 2131034123;
			
			// aapt resource value: 0x7f05000c
			public const int common_google_play_services_install_text = 2131034124;
			
			// aapt resource value: 0x7f05000d
			public const int common_google_play_services_install_title = 2131034125;
			
			// aapt resource value: 0x7f05000e
			public const int common_google_play_services_notification_ticker = 2131034126;
			
			// aapt resource value: 0x7f050007
			public const int common_google_play_services_unknown_issue = 2131034119;
			
			// aapt resource value: 0x7f05000f
			public const int common_google_play_services_unsupported_text = 2131034127;
			
			// aapt resource value: 0x7f050010
			public const int common_google_play_services_update_button = 2131034128;
			
			// aapt resource value: 0x7f050011
			public const int common_google_play_services_update_text = 2131034129;
			
			// aapt resource value: 0x7f050012
			public const int common_google_play_services_update_title = 2131034130;
			
			// aapt resource value: 0x7f050013
			public const int common_google_play_services_updating_text = 2131034131;
			
			// aapt resource value: 0x7f050014
			public const int common_google_play_services_wear_update_text = 2131034132;
			
			// aapt resource value: 0x7f050015
			public const int common_open_on_phone = 2131034133;
			
			// aapt resource value: 0x7f050016
			public const int common_signin_button_text = 2131034134;
			
			// aapt resource value: 0x7f050017
			public const int common_signin_button_text_long = 2131034135;
			
			// aapt resource value: 0x7f050002
			public const int default_web_client_id = 2131034114;
			
			// aapt resource value: 0x7f050018
			public const int fcm_fallback_notification_channel_label = 2131034136;
			
			// aapt resource value: 0x7f050003
			public const int firebase_database_url = 2131034115;
			
			// aapt resource value: 0x7f050000
			public const int gcm_defaultSenderId = 2131034112;
			
			// aapt resource value: 0x7f050022
			public const int gcmsenderid = 2131034146;
			
			// aapt resource value: 0x7f050004
			public const int google_api_key = 2131034116;
			
			// aapt resource value: 0x7f050001
			public const int google_app_id = 2131034113;
			
			// aapt resource value: 0x7f050005
			public const int google_crash_reporting_api_key = 2131034117;
			
			// aapt resource value: 0x7f050006
			public const int google_storage_bucket = 2131034118;
			
			// aapt resource value: 0x7f050023
			public const int openbutton_firebase_app_id = 2131034147;
			
			// aapt resource value: 0x7f050019
			public const int status_bar_notification_info_overflow = 2131034137;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			// aapt resource value: 0x7f080010
			public const int Dialogo = 2131230736;
			
			// aapt resource value: 0x7f08000e
			public const int MyTheme = 2131230734;
			
			// aapt resource value: 0x7f08000f
			public const int MyTheme_Splash = 2131230735;
			
			// aapt resource value: 0x7f08000c
			public const int PopupMenu = 2131230732;
			
			// aapt resource value: 0x7f08000d
			public const int PopupMenuTextAppearance = 2131230733;
			
			// aapt resource value: 0x7f080005
			public const int TextAppearance_Compat_Notification = 2131230725;
			
			// aapt resource value: 0x7f080006
			public const int TextAppearance_Compat_Notification_Info = 2131230726;
			
			// aapt resource value: 0x7f080000
			public const int TextAppearance_Compat_Notification_Info_Media = 2131230720;
			
			// aapt resource value: 0x7f08000b
			public const int TextAppearance_Compat_Notification_Line2 = 2131230731;
			
			// aapt resource value: 0x7f080004
			public const int TextAppearance_Compat_Notification_Line2_Media = 2131230724;
			
			// aapt resource value: 0x7f080001
			public const int TextAppearance_Compat_Notification_Media = 2131230721;
			
			// aapt resource value: 0x7f080007
			public const int TextAppearance_Compat_Notification_Time = 2131230727;
			
			// aapt resource value: 0x7f080002
			public const int TextAppearance_Compat_Notification_Time_Media = 2131230722;
			
			// aapt resource value: 0x7f080008
			public const int TextAppearance_Compat_Notification_Title = 2131230728;
			
			// aapt resource value: 0x7f080003
			public const int TextAppearance_Compat_Notification_Title_Media = 2131230723;
			
			// aapt resource value: 0x7f080009
			public const int Widget_Compat_NotificationActionContainer = 2131230729;
			
			// aapt resource value: 0x7f08000a
			public const int Widget_Compat_NotificationActionText = 2131230730;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public class Xml {
			
			// aapt resource value: 0x7f040000
			public const int file_paths = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int provider_paths = 2130968577;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
		
		public class Styleable {
			
			/// <summary>Attributes that can be used with a FontFamily.
			///  Includes the following attributes:
			///  
			///  <table>
			///  <tr><th>Attribute</th><th>Description</th></tr>
			///  <tr><td><code><see cref="global::MelmeVel.Resource.Attribute.fontProviderAuthority" /></code></td></tr>
			///  <tr><td><code><see cref="global::MelmeVel.Resource.Attribute.fontProviderCerts" /></code></td></tr>
			///  <tr><td><code><see cref="global::MelmeVel.Resource.Attribute.fontProviderFetchStrategy" /></code></td></tr>
			///  <tr><td><code><see cref="global::MelmeVel.Resource.Attribute.fontProviderFetchTimeout" /></code></td></tr>
			///  <tr><td><code><see cref="global::MelmeVel.Resource.Attribute.fontProviderPackage" /></code></td></tr>
			///  <tr><td><code><see cref="global::MelmeVel.Resource.Attribute.fontProviderQuery" /></code></td></tr>
			///  </table>
			///  
			///  </summary>
			public static int[] FontFamily = new int[] {
					2130771974,
					2130771975,
					2130771976,
					2130771977,
					2130771978,
					2130771979};

			/// <summary>
			///  <p>This symbol is the offset where the <c><attr>android.support.v4:fontProviderAuthority</attr></c>
			///  attribute's value can be found in the <c>FontFamily</c> array.
			///  
			///  
			///  <p>Attribute name:
			///  <c>android.support.v4:fontProviderAuthority</c></p>
			/// </summary>
			/// <remarks>
			///  <p>Use with
			///  
			///  <c>Context.ObtainStyledAttributes(IAttributeSet, int[])</c>,
			///  <c>TypedArray.GetValue(int, TypedValue)</c>, or
			///  <c>TypedArray.GetString(int)</c>.
			///  
			/// </remarks>
			public const int FontFamily_fontProviderAuthority = 0;

			/// <summary>
			///  <p>This symbol is the offset where the <c><attr>android.support.v4:fontProviderCerts</attr></c>
			///  attribute's value can be found in the <c>FontFamily</c> array.
			///  
			///  
			///  <p>Attribute name:
			///  <c>android.support.v4:fontProviderCerts</c></p>
			/// </summary>
			/// <remarks>
			///  <p>Use with
			///  
			///  <c>Context.ObtainStyledAttributes(IAttributeSet, int[])</c>,
			///  <c>TypedArray.GetValue(int, TypedValue)</c>, or
			///  <c>TypedArray.GetString(int)</c>.
			///  
			/// </remarks>
			public const int FontFamily_fontProviderCerts = 3;

			/// <summary>
			///  <p>This symbol is the offset where the <c><attr>android.support.v4:fontProviderFetchStrategy</attr></c>
			///  attribute's value can be found in the <c>FontFamily</c> array.
			///  
			///  
			///  <p>Attribute name:
			///  <c>android.support.v4:fontProviderFetchStrategy</c></p>
			/// </summary>
			/// <remarks>
			///  <p>Use with
			///  <c>Context.ObtainStyledAttributes(IAttributeSet, int[])</c>,
			///  <c>TypedArray.GetValue(int, TypedValue)</c>, or
			///  <c>TypedArray.GetString(int)</c>.
			///  
			/// </remarks>
			public const int FontFamily_fontProviderFetchStrategy = 4;

			/// <summary>
			///  <p>This symbol is the offset where the <c><attr>android.support.v4:fontProviderFetchTimeout</attr></c>
			///  attribute's value can be found in the <c>FontFamily</c> array.
			///  
			///  
			///  <p>Attribute name:
			///  <c>android.support.v4:fontProviderFetchTimeout</c></p>
			/// </summary>
			/// <remarks>
			///  <p>Use with
			///  <c>Context.ObtainStyledAttributes(IAttributeSet, int[])</c>,
			///  <c>TypedArray.GetValue(int, TypedValue)</c>, or
			///  <c>TypedArray.GetString(int)</c>.
			///  </remarks>
			public const int FontFamily_fontProviderFetchTimeout = 5;

			/// <summary>
			///  <p>This symbol is the offset where the <c><attr>android.support.v4:fontProviderPackage</attr></c>
			///  attribute's value can be found in the <c>FontFamily</c> array.
			///  
			///  
			///  <p>Attribute name:
			///  <c>android.support.v4:fontProviderPackage</c></p>
			/// </summary>
			/// <remarks>
			///  <p>Use with
			///  <c>Context.ObtainStyledAttributes(IAttributeSet, int[])</c>,
			///  <c>TypedArray.GetValue(int, TypedValue)</c>, or
			///  <c>TypedArray.GetString(int)</c>.
			///  </remarks>
			public const int FontFamily_fontProviderPackage = 1;

			/// <summary>
			///  <p>This symbol is the offset where the <c><attr>android.support.v4:fontProviderQuery</attr></c>
			///  attribute's value can be found in the <c>FontFamily</c> array.
			///  
			///  
			///  <p>Attribute name:
			///  <c>android.support.v4:fontProviderQuery</c></p>
			/// </summary>
			/// <remarks>
			///  <p>Use with
			///  <c>Context.ObtainStyledAttributes(IAttributeSet, int[])</c>,
			///  <c>TypedArray.GetValue(int, TypedValue)</c>, or
			///  <c>TypedArray.GetString(int)</c>.
			///  </remarks>
			public const int FontFamily_fontProviderQuery = 2;
			
			/// <summary>Attributes that can be used with a FontFamilyFont.
			///  Includes the following attributes:
			///  
			///  <table>
			///  <tr><th>Attribute</th><th>Description</th></tr>
			///  <tr><td><code><see cref="global::MelmeVel.Resource.Attribute.font" /></code></td></tr>
			///  <tr><td><code><see cref="global::MelmeVel.Resource.Attribute.fontStyle" /></code></td></tr>
			///  <tr><td><code><see cref="global::MelmeVel.Resource.Attribute.fontWeight" /></code></td></tr>
			///  </table>
			///  
			///  </summary>
			public static int[] FontFamilyFont = new int[] {
					2130771980,
					2130771981,
					2130771982};

			/// <summary>
			///  <p>This symbol is the offset where the <c><attr>android.support.v4:font</attr></c>
			///  attribute's value can be found in the <c>FontFamilyFont</c> array.
			///  
			///  
			///  <p>Attribute name:
			///  <c>android.support.v4:font</c></p>
			/// </summary>
			/// <remarks>
			///  <p>Use with
			///  
			///  <c>Context.ObtainStyledAttributes(IAttributeSet, int[])</c>,
			///  <c>TypedArray.GetValue(int, TypedValue)</c>, or
			///  <c>TypedArray.GetString(int)</c>.
			///  
			/// </remarks>
			public const int FontFamilyFont_font = 1;

			/// <summary>
			///  <p>This symbol is the offset where the <c><attr>android.support.v4:fontStyle</attr></c>
			///  attribute's value can be found in the <c>FontFamilyFont</c> array.
			///  
			///  
			///  <p>Attribute name:
			///  <c>android.support.v4:fontStyle</c></p>
			/// </summary>
			/// <remarks>
			///  <p>Use with
			///  
			///  <c>Context.ObtainStyledAttributes(IAttributeSet, int[])</c>,
			///  <c>TypedArray.GetValue(int, TypedValue)</c>, or
			///  <c>TypedArray.GetString(int)</c>.
			///  
			/// </remarks>
			public const int FontFamilyFont_fontStyle = 0;

			/// <summary>
			///  <p>This symbol is the offset where the <c><attr>android.support.v4:fontWeight</attr></c>
			///  attribute's value can be found in the <c>FontFamilyFont</c> array.
			///  
			///  
			///  <p>Attribute name:
			///  <c>android.support.v4:fontWeight</c></p>
			/// </summary>
			/// <remarks>
			///  <p>Use with
			///  <c>Context.ObtainStyledAttributes(IAttributeSet, int[])</c>,
			///  <c>TypedArray.GetValue(int, TypedValue)</c>, or
			///  <c>TypedArray.GetString(int)</c>.
			///  </remarks>
			public const int FontFamilyFont_fontWeight = 2;
			
			/// <summary>Attributes that can be used with a LoadingImageView.
			///  Includes the following attributes:
			///  
			///  <table>
			///  <tr><th>Attribute</th><th>Description</th></tr>
			///  <tr><td><code><see cref="global::MelmeVel.Resource.Attribute.circleCrop" /></code></td></tr>
			///  <tr><td><code><see cref="global::MelmeVel.Resource.Attribute.imageAspectRatio" /></code></td></tr>
			///  <tr><td><code><see cref="global::MelmeVel.Resource.Attribute.imageAspectRatioAdjust" /></code></td></tr>
			///  </table>
			///  
			///  </summary>
			public static int[] LoadingImageView = new int[] {
					2130771968,
					2130771969,
					2130771970};

			/// <summary>
			///  <p>This symbol is the offset where the <c><attr>android.support.v4:circleCrop</attr></c>
			///  attribute's value can be found in the <c>LoadingImageView</c> array.
			///  
			///  
			///  <p>Attribute name:
			///  <c>android.support.v4:circleCrop</c></p>
			/// </summary>
			/// <remarks>
			///  <p>Use with
			///  
			///  <c>Context.ObtainStyledAttributes(IAttributeSet, int[])</c>,
			///  <c>TypedArray.GetValue(int, TypedValue)</c>, or
			///  <c>TypedArray.GetString(int)</c>.
			///  
			/// </remarks>
			public const int LoadingImageView_circleCrop = 2;

			/// <summary>
			///  <p>This symbol is the offset where the <c><attr>android.support.v4:imageAspectRatio</attr></c>
			///  attribute's value can be found in the <c>LoadingImageView</c> array.
			///  
			///  
			///  <p>Attribute name:
			///  <c>android.support.v4:imageAspectRatio</c></p>
			/// </summary>
			/// <remarks>
			///  <p>Use with
			///  
			///  <c>Context.ObtainStyledAttributes(IAttributeSet, int[])</c>,
			///  <c>TypedArray.GetValue(int, TypedValue)</c>, or
			///  <c>TypedArray.GetString(int)</c>.
			///  
			/// </remarks>
			public const int LoadingImageView_imageAspectRatio = 1;

			/// <summary>
			///  <p>This symbol is the offset where the <c><attr>android.support.v4:imageAspectRatioAdjust</attr></c>
			///  attribute's value can be found in the <c>LoadingImageView</c> array.
			///  
			///  
			///  <p>Attribute name:
			///  <c>android.support.v4:imageAspectRatioAdjust</c></p>
			/// </summary>
			/// <remarks>
			///  <p>Use with
			///  <c>Context.ObtainStyledAttributes(IAttributeSet, int[])</c>,
			///  <c>TypedArray.GetValue(int, TypedValue)</c>, or
			///  <c>TypedArray.GetString(int)</c>.
			///  </remarks>
			public const int LoadingImageView_imageAspectRatioAdjust = 0;
			
			/// <summary>Attributes that can be used with a SignInButton.
			///  Includes the following attributes:
			///  
			///  <table>
			///  <tr><th>Attribute</th><th>Description</th></tr>
			///  <tr><td><code><see cref="global::MelmeVel.Resource.Attribute.buttonSize" /></code></td></tr>
			///  <tr><td><code><see cref="global::MelmeVel.Resource.Attribute.colorScheme" /></code></td></tr>
			///  <tr><td><code><see cref="global::MelmeVel.Resource.Attribute.scopeUris" /></code></td></tr>
			///  </table>
			///  
			///  </summary>
			public static int[] SignInButton = new int[] {
					2130771971,
					2130771972,
					2130771973};

			/// <summary>
			///  <p>This symbol is the offset where the <c><attr>android.support.v4:buttonSize</attr></c>
			///  attribute's value can be found in the <c>SignInButton</c> array.
			///  
			///  
			///  <p>Attribute name:
			///  <c>android.support.v4:buttonSize</c></p>
			/// </summary>
			/// <remarks>
			///  <p>Use with
			///  <c>Context.ObtainStyledAttributes(IAttributeSet, int[])</c>,
			///  <c>TypedArray.GetValue(int, TypedValue)</c>, or
			///  <c>TypedArray.GetString(int)</c>.
			///  
			/// </remarks>
			public const int SignInButton_buttonSize = 0;

			/// <summary>
			///  <p>This symbol is the offset where the <c><attr>android.support.v4:colorScheme</attr></c>
			///  attribute's value can be found in the <c>SignInButton</c> array.
			///  
			///  
			///  <p>Attribute name:
			///  <c>android.support.v4:colorScheme</c></p>
			/// </summary>
			/// <remarks>
			///  <p>Use with
			///  <c>Context.ObtainStyledAttributes(IAttributeSet, int[])</c>,
			///  <c>TypedArray.GetValue(int, TypedValue)</c>, or
			///  <c>TypedArray.GetString(int)</c>.
			///  
			/// </remarks>
			public const int SignInButton_colorScheme = 1;

			/// <summary>
			///  <p>This symbol is the offset where the <c><attr>android.support.v4:scopeUris</attr></c>
			///  attribute's value can be found in the <c>SignInButton</c> array.
			///  
			///  
			///  <p>Attribute name:
			///  <c>android.support.v4:scopeUris</c></p>
			/// </summary>
			/// <remarks>
			///  <p>Use with
			///  <c>Context.ObtainStyledAttributes(IAttributeSet, int[])</c>,
			///  <c>TypedArray.GetValue(int, TypedValue)</c>, or
			///  <c>TypedArray.GetString(int)</c>.
			///  </remarks>
			public const int SignInButton_scopeUris = 2;
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
