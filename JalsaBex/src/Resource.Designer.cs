#pragma warning disable 1591

namespace JalsaBex {
	
	
	/// <summary>Central class for all resource references; contains a nested class for each resource type within the project</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public class Resource {
		static Resource() {
			Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		public static void UpdateIdValues() {
			ModernHttpClient.Resource.String.library_name = global::JalsaBex.Resource.String.library_name;
		}
		
		public class Array {
			
			public const int AppliancesCoHeatingtArray = 2130771977;
			
			public const int ClosingPressure_array = 2130771968;
			
			public const int ClosingPressureArray = 2130771978;
			
			public const int Device1Manufacturer_array = 2130771969;
			
			public const int Device2Manufacturer_array = 2130771970;
			
			public const int Device3Manufacturer_array = 2130771971;
			
			public const int Device4Manufacturer_array = 2130771972;
			
			public const int Device5Manufacturer_array = 2130771973;
			
			public const int DischargePressure_array = 2130771974;
			
			public const int DischargePressureArray = 2130771979;
			
			public const int GasAppliancesManufactorArray = 2130771980;
			
			public const int GasCylinderCount_array = 2130771975;
			
			public const int GasCylinderCountArray = 2130771981;
			
			public const int GasCylinderType_array = 2130771976;
			
			public const int GasCylinderTypeArray = 2130771982;
			
			public const int GasStoveManufactorArray = 2130771983;
			
			public const int HotPlateManufactorArray = 2130771984;
			
			public const int OvenAppliancesManufactorArray = 2130771985;
			
			static Array() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Array() {
			}
		}
		
		public class Attribute {
			
			static Attribute() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Color {
			
			public const int Black = 2130837504;
			
			public const int Blue = 2130837505;
			
			public const int DarkGrey = 2130837506;
			
			public const int Grey = 2130837507;
			
			public const int White = 2130837508;
			
			static Color() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Drawable {
			
			public const int add = 2130903040;
			
			public const int camera = 2130903041;
			
			public const int EditTextDesign = 2130903042;
			
			public const int Icon = 2130903043;
			
			public const int logo = 2130903044;
			
			public const int logoNegativ = 2130903045;
			
			public const int pauseButton = 2130903046;
			
			public const int radiobutton_drawable = 2130903049;
			
			public const int radio_checked = 2130903047;
			
			public const int radio_unchecked = 2130903048;
			
			public const int startButton = 2130903050;
			
			public const int stopButton = 2130903051;
			
			public const int TaskListItemTextShape = 2130903052;
			
			static Drawable() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			public const int AddReadingDeviceLV = 2130968576;
			
			public const int AddReadingLabel10TV = 2130968577;
			
			public const int AddReadingLabel11TV = 2130968578;
			
			public const int AddReadingLabel1TV = 2130968579;
			
			public const int AddReadingLabel2TV = 2130968580;
			
			public const int AddReadingLabel3TV = 2130968581;
			
			public const int AddReadingLabel4TV = 2130968582;
			
			public const int AddReadingLabel5TV = 2130968583;
			
			public const int AddReadingLabel6TV = 2130968584;
			
			public const int AddReadingLabel7TV = 2130968585;
			
			public const int AddReadingLabel8TV = 2130968586;
			
			public const int AddReadingLabel9TV = 2130968587;
			
			public const int AddReadingLocationSP = 2130968588;
			
			public const int AddReadingResultDateTimeTV = 2130968589;
			
			public const int AddReadingResultTitleTV = 2130968590;
			
			public const int AddReadingSaveBTN = 2130968591;
			
			public const int AddReadingShowReadingSV = 2130968592;
			
			public const int AddReadingValue10TV = 2130968593;
			
			public const int AddReadingValue11TV = 2130968594;
			
			public const int AddReadingValue1TV = 2130968595;
			
			public const int AddReadingValue2TV = 2130968596;
			
			public const int AddReadingValue3TV = 2130968597;
			
			public const int AddReadingValue4TV = 2130968598;
			
			public const int AddReadingValue5TV = 2130968599;
			
			public const int AddReadingValue6TV = 2130968600;
			
			public const int AddReadingValue7TV = 2130968601;
			
			public const int AddReadingValue8TV = 2130968602;
			
			public const int AddReadingValue9TV = 2130968603;
			
			public const int AddSparePartsAddBTN = 2130968604;
			
			public const int AddSparePartsCloseBTN = 2130968605;
			
			public const int AddSparePartsPartNameET = 2130968606;
			
			public const int AddSparePartsPartNumberET = 2130968607;
			
			public const int AddSparePartsPriceET = 2130968608;
			
			public const int AddSparePartsProductChassisNoTV = 2130968609;
			
			public const int AddSparePartsProductDescriptionNoTV = 2130968610;
			
			public const int AddSparePartsQuantityET = 2130968611;
			
			public const int AddSparePartsSearchET = 2130968612;
			
			public const int AddSparePartsStockInformationTV = 2130968613;
			
			public const int ApplianceGuidesNoOkRadioButton = 2130968924;
			
			public const int ApplianceGuidesOkRadioButton = 2130968925;
			
			public const int AppliancesCoHeatingCertificateNoOkRadioButton = 2130968931;
			
			public const int AppliancesCoHeatingCertificateOkRadioButton = 2130968932;
			
			public const int AppliancesCoHeatingCO2Luft_EditText = 2130968928;
			
			public const int AppliancesCoHeatingCOLuft_EditText = 2130968929;
			
			public const int AppliancesCoHeatingCORef_EditText = 2130968930;
			
			public const int AppliancesCoHeatingFlameStabilityNoOkRadioButton = 2130968933;
			
			public const int AppliancesCoHeatingFlameStabilityOkRadioButton = 2130968934;
			
			public const int AppliancesCoHeatingIsCleanedNoOkRadioButton = 2130968935;
			
			public const int AppliancesCoHeatingIsCleanedOkRadioButton = 2130968936;
			
			public const int AppliancesCoHeatingModel_EditText = 2130968937;
			
			public const int AppliancesCoHeatingRawMeasureComment_EditText = 2130968938;
			
			public const int AppliancesCoHeatingReadDateButton = 2130968939;
			
			public const int AppliancesCoHeatingSpinner = 2130968940;
			
			public const int AppliancesCoHeatingThermoFuseNoOkRadioButton = 2130968941;
			
			public const int AppliancesCoHeatingThermoFuseOkRadioButton = 2130968942;
			
			public const int AppliancesCoHeatingToggleButton = 2130968943;
			
			public const int AppliancesComment_EditText = 2130968944;
			
			public const int AppliancesFreshAirVentNoOkRadioButton = 2130968945;
			
			public const int AppliancesFreshAirVentOkRadioButton = 2130968946;
			
			public const int AppliancesFunctionControlNoOkRadioButton = 2130968947;
			
			public const int AppliancesFunctionControlOkRadioButton = 2130968948;
			
			public const int AppliancesOvensAppliancesManufactorSpinner = 2130968949;
			
			public const int AppliancesOvensAppliancesModel_EditText = 2130968950;
			
			public const int AppliancesOvensCertificateNoOkRadioButton = 2130968954;
			
			public const int AppliancesOvensCertificateOkRadioButton = 2130968955;
			
			public const int AppliancesOvensCO2Luft_EditText = 2130968951;
			
			public const int AppliancesOvensCOLuft_EditText = 2130968952;
			
			public const int AppliancesOvensCORef_EditText = 2130968953;
			
			public const int AppliancesOvensFlameStabilityNoOkRadioButton = 2130968956;
			
			public const int AppliancesOvensFlameStabilityOkRadioButton = 2130968957;
			
			public const int AppliancesOvensIsCleanedNoOkRadioButton = 2130968958;
			
			public const int AppliancesOvensIsCleanedOkRadioButton = 2130968959;
			
			public const int AppliancesOvensRawMeasureComment_EditText = 2130968960;
			
			public const int AppliancesOvensReadDateButton = 2130968961;
			
			public const int AppliancesOvensThermoFuseNoOkRadioButton = 2130968962;
			
			public const int AppliancesOvensThermoFuseOkRadioButton = 2130968963;
			
			public const int ApplianceValvesNoOkRadioButton = 2130968926;
			
			public const int ApplianceValvesOkRadioButton = 2130968927;
			
			public const int btnAdd = 2130969073;
			
			public const int btnCancel = 2130969074;
			
			public const int btnClose = 2130969075;
			
			public const int btnCreateOrder = 2130969076;
			
			public const int btnDownload = 2130969077;
			
			public const int btnLogin = 2130968901;
			
			public const int btnLogout = 2130969078;
			
			public const int cancelButton = 2130968902;
			
			public const int ClosingPressureSpinner = 2130968964;
			
			public const int CoHeatingLayout = 2130968965;
			
			public const int CreateGasReport_CancelButton = 2130968966;
			
			public const int CreateGasReport_CustomerName_EditText = 2130968967;
			
			public const int CreateGasReport_CustomerPhoneNo_EditText = 2130968968;
			
			public const int CreateGasReport_CustomerStreet_EditText = 2130968969;
			
			public const int CreateGasReport_CustomerZipCity_EditText = 2130968970;
			
			public const int CreateGasReport_SaveButton = 2130968971;
			
			public const int CreateGasReportApplianceGuidesNotOkRB = 2130968614;
			
			public const int CreateGasReportApplianceGuidesOkRB = 2130968615;
			
			public const int CreateGasReportApplianceValvesNotOkRB = 2130968616;
			
			public const int CreateGasReportApplianceValvesOkRB = 2130968617;
			
			public const int CreateGasReportAppliancesCommentET = 2130968618;
			
			public const int CreateGasReportAppliancesFreshAirVentsNotOkRB = 2130968619;
			
			public const int CreateGasReportAppliancesFreshAirVentsOkRB = 2130968620;
			
			public const int CreateGasReportAppliancesFunctionControlNotOkRB = 2130968621;
			
			public const int CreateGasReportAppliancesFunctionControlOkRB = 2130968622;
			
			public const int CreateGasReportAppliancesFunctionControlRG = 2130968623;
			
			public const int CreateGasReportCancelBTN = 2130968624;
			
			public const int CreateGasReportCheckCloseValueRG = 2130968625;
			
			public const int CreateGasReportCheckDeviceManualRG = 2130968626;
			
			public const int CreateGasReportCheckEquipmentVentilationRG = 2130968627;
			
			public const int CreateGasReportCheckGasCylinderLocationRG = 2130968628;
			
			public const int CreateGasReportCheckLeakageRG = 2130968629;
			
			public const int CreateGasReportCheckPipesRG = 2130968630;
			
			public const int CreateGasReportCheckPressureRegulatorRG = 2130968631;
			
			public const int CreateGasReportCheckSafetyManualRG = 2130968632;
			
			public const int CreateGasReportCheckVehicleManualRG = 2130968633;
			
			public const int CreateGasReportCheckVentilationRG = 2130968634;
			
			public const int CreateGasReportClosingPressureSP = 2130968635;
			
			public const int CreateGasReportDevice1CO2ET = 2130968636;
			
			public const int CreateGasReportDevice1COET = 2130968637;
			
			public const int CreateGasReportDevice1CertificatePresentNotOkRB = 2130968638;
			
			public const int CreateGasReportDevice1CertificatePresentOkRB = 2130968639;
			
			public const int CreateGasReportDevice1CertificatePresentRG = 2130968640;
			
			public const int CreateGasReportDevice1CleanedNotOkRB = 2130968641;
			
			public const int CreateGasReportDevice1CleanedOkRB = 2130968642;
			
			public const int CreateGasReportDevice1CleanedRG = 2130968643;
			
			public const int CreateGasReportDevice1CombustionCoCorrectedET = 2130968644;
			
			public const int CreateGasReportDevice1Container = 2130968645;
			
			public const int CreateGasReportDevice1FlameStabilityNotOkRB = 2130968646;
			
			public const int CreateGasReportDevice1FlameStabilityOkRB = 2130968647;
			
			public const int CreateGasReportDevice1FlameStabilityRG = 2130968648;
			
			public const int CreateGasReportDevice1ManufacturerSP = 2130968649;
			
			public const int CreateGasReportDevice1PerformMeasurementBTN = 2130968650;
			
			public const int CreateGasReportDevice1RawData = 2130968651;
			
			public const int CreateGasReportDevice1TG = 2130968652;
			
			public const int CreateGasReportDevice1ThermofuseNotOkRB = 2130968653;
			
			public const int CreateGasReportDevice1ThermofuseOkRB = 2130968654;
			
			public const int CreateGasReportDevice1ThermofuseRG = 2130968655;
			
			public const int CreateGasReportDevice1TypeET = 2130968656;
			
			public const int CreateGasReportDevice2CO2ET = 2130968657;
			
			public const int CreateGasReportDevice2COET = 2130968658;
			
			public const int CreateGasReportDevice2CertificatePresentNotOkRB = 2130968659;
			
			public const int CreateGasReportDevice2CertificatePresentOkRB = 2130968660;
			
			public const int CreateGasReportDevice2CertificatePresentRG = 2130968661;
			
			public const int CreateGasReportDevice2CleanedNotOkRB = 2130968662;
			
			public const int CreateGasReportDevice2CleanedOkRB = 2130968663;
			
			public const int CreateGasReportDevice2CleanedRG = 2130968664;
			
			public const int CreateGasReportDevice2CombustionCoCorrectedET = 2130968665;
			
			public const int CreateGasReportDevice2Container = 2130968666;
			
			public const int CreateGasReportDevice2FlameStabilityNotOkRB = 2130968667;
			
			public const int CreateGasReportDevice2FlameStabilityOkRB = 2130968668;
			
			public const int CreateGasReportDevice2FlameStabilityRG = 2130968669;
			
			public const int CreateGasReportDevice2ManufacturerSP = 2130968670;
			
			public const int CreateGasReportDevice2PerformMeasurementBTN = 2130968671;
			
			public const int CreateGasReportDevice2RawData = 2130968672;
			
			public const int CreateGasReportDevice2TG = 2130968673;
			
			public const int CreateGasReportDevice2ThermofuseNotOkRB = 2130968674;
			
			public const int CreateGasReportDevice2ThermofuseOkRB = 2130968675;
			
			public const int CreateGasReportDevice2ThermofuseRG = 2130968676;
			
			public const int CreateGasReportDevice2TypeET = 2130968677;
			
			public const int CreateGasReportDevice3CO2ET = 2130968678;
			
			public const int CreateGasReportDevice3COET = 2130968679;
			
			public const int CreateGasReportDevice3CertificatePresentNotOkRB = 2130968680;
			
			public const int CreateGasReportDevice3CertificatePresentOkRB = 2130968681;
			
			public const int CreateGasReportDevice3CertificatePresentRG = 2130968682;
			
			public const int CreateGasReportDevice3CleanedNotOkRB = 2130968683;
			
			public const int CreateGasReportDevice3CleanedOkRB = 2130968684;
			
			public const int CreateGasReportDevice3CleanedRG = 2130968685;
			
			public const int CreateGasReportDevice3CombustionCoCorrectedET = 2130968686;
			
			public const int CreateGasReportDevice3Container = 2130968687;
			
			public const int CreateGasReportDevice3FlameStabilityNotOkRB = 2130968688;
			
			public const int CreateGasReportDevice3FlameStabilityOkRB = 2130968689;
			
			public const int CreateGasReportDevice3FlameStabilityRG = 2130968690;
			
			public const int CreateGasReportDevice3ManufacturerSP = 2130968691;
			
			public const int CreateGasReportDevice3PerformMeasurementBTN = 2130968692;
			
			public const int CreateGasReportDevice3RawData = 2130968693;
			
			public const int CreateGasReportDevice3TG = 2130968694;
			
			public const int CreateGasReportDevice3ThermofuseNotOkRB = 2130968695;
			
			public const int CreateGasReportDevice3ThermofuseOkRB = 2130968696;
			
			public const int CreateGasReportDevice3ThermofuseRG = 2130968697;
			
			public const int CreateGasReportDevice3TypeET = 2130968698;
			
			public const int CreateGasReportDevice4CO2ET = 2130968699;
			
			public const int CreateGasReportDevice4COET = 2130968700;
			
			public const int CreateGasReportDevice4CertificatePresentNotOkRB = 2130968701;
			
			public const int CreateGasReportDevice4CertificatePresentOkRB = 2130968702;
			
			public const int CreateGasReportDevice4CertificatePresentRG = 2130968703;
			
			public const int CreateGasReportDevice4CleanedNotOkRB = 2130968704;
			
			public const int CreateGasReportDevice4CleanedOkRB = 2130968705;
			
			public const int CreateGasReportDevice4CleanedRG = 2130968706;
			
			public const int CreateGasReportDevice4CombustionCoCorrectedET = 2130968707;
			
			public const int CreateGasReportDevice4Container = 2130968708;
			
			public const int CreateGasReportDevice4FlameStabilityNotOkRB = 2130968709;
			
			public const int CreateGasReportDevice4FlameStabilityOkRB = 2130968710;
			
			public const int CreateGasReportDevice4FlameStabilityRG = 2130968711;
			
			public const int CreateGasReportDevice4ManufacturerSP = 2130968712;
			
			public const int CreateGasReportDevice4PerformMeasurementBTN = 2130968713;
			
			public const int CreateGasReportDevice4RawData = 2130968714;
			
			public const int CreateGasReportDevice4TG = 2130968715;
			
			public const int CreateGasReportDevice4ThermofuseNotOkRB = 2130968716;
			
			public const int CreateGasReportDevice4ThermofuseOkRB = 2130968717;
			
			public const int CreateGasReportDevice4ThermofuseRG = 2130968718;
			
			public const int CreateGasReportDevice4TypeET = 2130968719;
			
			public const int CreateGasReportDevice5CO2ET = 2130968720;
			
			public const int CreateGasReportDevice5COET = 2130968721;
			
			public const int CreateGasReportDevice5CertificatePresentNotOkRB = 2130968722;
			
			public const int CreateGasReportDevice5CertificatePresentOkRB = 2130968723;
			
			public const int CreateGasReportDevice5CertificatePresentRG = 2130968724;
			
			public const int CreateGasReportDevice5CleanedNotOkRB = 2130968725;
			
			public const int CreateGasReportDevice5CleanedOkRB = 2130968726;
			
			public const int CreateGasReportDevice5CleanedRG = 2130968727;
			
			public const int CreateGasReportDevice5CombustionCoCorrectedET = 2130968728;
			
			public const int CreateGasReportDevice5Container = 2130968729;
			
			public const int CreateGasReportDevice5FlameStabilityNotOkRB = 2130968730;
			
			public const int CreateGasReportDevice5FlameStabilityOkRB = 2130968731;
			
			public const int CreateGasReportDevice5FlameStabilityRG = 2130968732;
			
			public const int CreateGasReportDevice5ManufacturerSP = 2130968733;
			
			public const int CreateGasReportDevice5PerformMeasurementBTN = 2130968734;
			
			public const int CreateGasReportDevice5RawData = 2130968735;
			
			public const int CreateGasReportDevice5TG = 2130968736;
			
			public const int CreateGasReportDevice5ThermofuseNotOkRB = 2130968737;
			
			public const int CreateGasReportDevice5ThermofuseOkRB = 2130968738;
			
			public const int CreateGasReportDevice5ThermofuseRG = 2130968739;
			
			public const int CreateGasReportDevice5TypeET = 2130968740;
			
			public const int CreateGasReportDevice6CO2ET = 2130968741;
			
			public const int CreateGasReportDevice6COET = 2130968742;
			
			public const int CreateGasReportDevice6CertificatePresentNotOkRB = 2130968743;
			
			public const int CreateGasReportDevice6CertificatePresentOkRB = 2130968744;
			
			public const int CreateGasReportDevice6CertificatePresentRG = 2130968745;
			
			public const int CreateGasReportDevice6CleanedNotOkRB = 2130968746;
			
			public const int CreateGasReportDevice6CleanedOkRB = 2130968747;
			
			public const int CreateGasReportDevice6CleanedRG = 2130968748;
			
			public const int CreateGasReportDevice6CombustionCoCorrectedET = 2130968749;
			
			public const int CreateGasReportDevice6Container = 2130968750;
			
			public const int CreateGasReportDevice6FlameStabilityNotOkRB = 2130968751;
			
			public const int CreateGasReportDevice6FlameStabilityOkRB = 2130968752;
			
			public const int CreateGasReportDevice6FlameStabilityRG = 2130968753;
			
			public const int CreateGasReportDevice6ManufacturerSP = 2130968754;
			
			public const int CreateGasReportDevice6PerformMeasurementBTN = 2130968755;
			
			public const int CreateGasReportDevice6RawData = 2130968756;
			
			public const int CreateGasReportDevice6TG = 2130968757;
			
			public const int CreateGasReportDevice6ThermofuseNotOkRB = 2130968758;
			
			public const int CreateGasReportDevice6ThermofuseOkRB = 2130968759;
			
			public const int CreateGasReportDevice6ThermofuseRG = 2130968760;
			
			public const int CreateGasReportDevice6TypeET = 2130968761;
			
			public const int CreateGasReportDischargePressureSP = 2130968762;
			
			public const int CreateGasReportDocumentationCommentET = 2130968763;
			
			public const int CreateGasReportGasCylinderCompartmentNotOkRB = 2130968764;
			
			public const int CreateGasReportGasCylinderCompartmentOkRB = 2130968765;
			
			public const int CreateGasReportGasCylinderQuantitySP = 2130968766;
			
			public const int CreateGasReportGasCylinderTypeSP = 2130968767;
			
			public const int CreateGasReportGasTankET = 2130968768;
			
			public const int CreateGasReportGasTankTypeET = 2130968769;
			
			public const int CreateGasReportGeneralFreshAirVentsNotOkRB = 2130968770;
			
			public const int CreateGasReportGeneralFreshAirVentsOkRB = 2130968771;
			
			public const int CreateGasReportLabel101 = 2130968772;
			
			public const int CreateGasReportLabel102 = 2130968773;
			
			public const int CreateGasReportLabel1025 = 2130968774;
			
			public const int CreateGasReportLabel103 = 2130968775;
			
			public const int CreateGasReportLabel208 = 2130968776;
			
			public const int CreateGasReportLabel209 = 2130968777;
			
			public const int CreateGasReportLabel211 = 2130968778;
			
			public const int CreateGasReportLine1Space = 2130968779;
			
			public const int CreateGasReportLine208Space = 2130968780;
			
			public const int CreateGasReportLine25Space = 2130968781;
			
			public const int CreateGasReportLine2Space = 2130968782;
			
			public const int CreateGasReportLine3Space = 2130968783;
			
			public const int CreateGasReportPersonAddressET = 2130968784;
			
			public const int CreateGasReportPersonNameET = 2130968785;
			
			public const int CreateGasReportPersonPhoneNoET = 2130968786;
			
			public const int CreateGasReportPersonPostalcodeCityET = 2130968787;
			
			public const int CreateGasReportPipeApplianceConnectionsNotOkRB = 2130968788;
			
			public const int CreateGasReportPipeApplianceConnectionsOkRB = 2130968789;
			
			public const int CreateGasReportPipesCommentET = 2130968790;
			
			public const int CreateGasReportRegulaterOrSwitchNotOkRB = 2130968791;
			
			public const int CreateGasReportRegulaterOrSwitchOkRB = 2130968792;
			
			public const int CreateGasReportRegulatorHoseNotOkRB = 2130968793;
			
			public const int CreateGasReportRegulatorHoseOkRB = 2130968794;
			
			public const int CreateGasReportRegulatorHoseStateRG = 2130968795;
			
			public const int CreateGasReportResultErrorCommentET = 2130968796;
			
			public const int CreateGasReportResultToDoET = 2130968797;
			
			public const int CreateGasReportSaveBTN = 2130968798;
			
			public const int CreateGasReportSection1 = 2130968799;
			
			public const int CreateGasReportSection1RL = 2130968800;
			
			public const int CreateGasReportSection1Title = 2130968801;
			
			public const int CreateGasReportSection2 = 2130968802;
			
			public const int CreateGasReportSection2Title = 2130968803;
			
			public const int CreateGasReportSection3Title = 2130968804;
			
			public const int CreateGasReportSection4Title = 2130968805;
			
			public const int CreateGasReportSection5Title = 2130968806;
			
			public const int CreateGasReportSection6Title = 2130968807;
			
			public const int CreateGasReportSection7Title = 2130968808;
			
			public const int CreateGasReportSecurityInstructionsNotOkRB = 2130968809;
			
			public const int CreateGasReportSecurityInstructionsOkRB = 2130968810;
			
			public const int CreateGasReportSupplyCommentET = 2130968811;
			
			public const int CreateGasReportTightness150mbarNotOkRB = 2130968812;
			
			public const int CreateGasReportTightness150mbarOkRB = 2130968813;
			
			public const int CreateGasReportTitleTV = 2130968814;
			
			public const int CreateGasReportUserGuideNotOkRB = 2130968815;
			
			public const int CreateGasReportUserGuideOkRB = 2130968816;
			
			public const int CreateGasReportVehicleType1RB = 2130968817;
			
			public const int CreateGasReportVehicleType2RB = 2130968818;
			
			public const int CreateGasReportVehicleType3RB = 2130968819;
			
			public const int CreateGasReportVehicleTypeOtherET = 2130968820;
			
			public const int CreateGasReportVehicleTypeRBG = 2130968821;
			
			public const int CreateGasReportVentilationsCommentET = 2130968822;
			
			public const int CreateGasReportVentsForFridgeNotOkRB = 2130968823;
			
			public const int CreateGasReportVentsForFridgeOkRB = 2130968824;
			
			public const int CreateGasReportVentsForFridgeRG = 2130968825;
			
			public const int CreateGasReportVentsForHeaterNotOkRB = 2130968826;
			
			public const int CreateGasReportVentsForHeaterOkRB = 2130968827;
			
			public const int descriptionEditText = 2130969079;
			
			public const int DischargePressureSpinner = 2130968972;
			
			public const int DocumentationComment_EditText = 2130968973;
			
			public const int doIt = 2130968903;
			
			public const int employeeName = 2130969080;
			
			public const int ErrorComment_EditText = 2130968974;
			
			public const int ErrorMessageTV = 2130968828;
			
			public const int GasAppliancesCertificateNoOkRadioButton = 2130968978;
			
			public const int GasAppliancesCertificateOkRadioButton = 2130968979;
			
			public const int GasAppliancesCO2Luft_EditText = 2130968975;
			
			public const int GasAppliancesCOLuft_EditText = 2130968976;
			
			public const int GasAppliancesCORef_EditText = 2130968977;
			
			public const int GasAppliancesFlameStabilityNoOkRadioButton = 2130968980;
			
			public const int GasAppliancesFlameStabilityOkRadioButton = 2130968981;
			
			public const int GasAppliancesIsCleanedNoOkRadioButton = 2130968982;
			
			public const int GasAppliancesIsCleanedOkRadioButton = 2130968983;
			
			public const int GasAppliancesLayout = 2130968984;
			
			public const int GasAppliancesManufactorSpinner = 2130968985;
			
			public const int GasAppliancesModel_EditText = 2130968986;
			
			public const int GasAppliancesRawMeasureComment_EditText = 2130968987;
			
			public const int GasAppliancesReadDateButton = 2130968988;
			
			public const int GasAppliancesThermoFuseNoOkRadioButton = 2130968989;
			
			public const int GasAppliancesThermoFuseOkRadioButton = 2130968990;
			
			public const int GasAppliancesToggleButton = 2130968991;
			
			public const int GasCylinderCompartmentNoOkRadioButton = 2130968992;
			
			public const int GasCylinderCompartmentOkRadioButton = 2130968993;
			
			public const int GasCylinderCountSpinner = 2130968994;
			
			public const int GasCylinderTypeSpinner = 2130968995;
			
			public const int GasStoveCertificateNoOkRadioButton = 2130968999;
			
			public const int GasStoveCertificateOkRadioButton = 2130969000;
			
			public const int GasStoveCO2Luft_EditText = 2130968996;
			
			public const int GasStoveCOLuft_EditText = 2130968997;
			
			public const int GasStoveCORef_EditText = 2130968998;
			
			public const int GasStoveFlameStabilityNoOkRadioButton = 2130969001;
			
			public const int GasStoveFlameStabilityOkRadioButton = 2130969002;
			
			public const int GasStoveIsCleanedNoOkRadioButton = 2130969003;
			
			public const int GasStoveIsCleanedOkRadioButton = 2130969004;
			
			public const int GasStoveLayout = 2130969005;
			
			public const int GasStoveManufactorSpinner = 2130969006;
			
			public const int GasStoveModel_EditText = 2130969007;
			
			public const int GasStoveRawMeasureComment_EditText = 2130969008;
			
			public const int GasStoveReadDateButton = 2130969009;
			
			public const int GasStoveThermoFuseNoOkRadioButton = 2130969010;
			
			public const int GasStoveThermoFuseOkRadioButton = 2130969011;
			
			public const int GasStoveToggleButton = 2130969012;
			
			public const int GasTank_EditText = 2130969014;
			
			public const int GasTankType_EditText = 2130969013;
			
			public const int GeneralFreshAirVentNoOkRadioButton = 2130969015;
			
			public const int GeneralFreshAirVentOkRadioButton = 2130969016;
			
			public const int HeaterCooktopCertificateNoOkRadioButton = 2130969020;
			
			public const int HeaterCooktopCertificateOkRadioButton = 2130969021;
			
			public const int HeaterCooktopCO2Luft_EditText = 2130969017;
			
			public const int HeaterCooktopCOLuft_EditText = 2130969018;
			
			public const int HeaterCooktopCORef_EditText = 2130969019;
			
			public const int HeaterCooktopFlameStabilityNoOkRadioButton = 2130969022;
			
			public const int HeaterCooktopFlameStabilityOkRadioButton = 2130969023;
			
			public const int HeaterCooktopIsCleanedNoOkRadioButton = 2130969024;
			
			public const int HeaterCooktopIsCleanedOkRadioButton = 2130969025;
			
			public const int HeaterCooktopManufactorSpinner = 2130969026;
			
			public const int HeaterCooktopModel_EditText = 2130969027;
			
			public const int HeaterCooktopRawMeasureComment_EditText = 2130969028;
			
			public const int HeaterCooktopThermoFuseNoOkRadioButton = 2130969029;
			
			public const int HeaterCooktopThermoFuseOkRadioButton = 2130969030;
			
			public const int HeaterWithCooktopLayout = 2130969031;
			
			public const int HeaterWithCooktopReadDateButton = 2130969032;
			
			public const int HeaterWithCooktopToggleButton = 2130969033;
			
			public const int horizontalScrollView1 = 2130968904;
			
			public const int HotPlateCertificateNoOkRadioButton = 2130969037;
			
			public const int HotPlateCertificateOkRadioButton = 2130969038;
			
			public const int HotPlateCO2Luft_EditText = 2130969034;
			
			public const int HotPlateCOLuft_EditText = 2130969035;
			
			public const int HotPlateCORef_EditText = 2130969036;
			
			public const int HotPlateFlameStabilityNoOkRadioButton = 2130969039;
			
			public const int HotPlateFlameStabilityOkRadioButton = 2130969040;
			
			public const int HotPlateIsCleanedNoOkRadioButton = 2130969041;
			
			public const int HotPlateIsCleanedOkRadioButton = 2130969042;
			
			public const int HotPlateLayout = 2130969043;
			
			public const int HotPlateManufactorSpinner = 2130969044;
			
			public const int HotPlateModel_EditText = 2130969045;
			
			public const int HotPlateRawMeasureComment_EditText = 2130969046;
			
			public const int HotPlateReadDateButton = 2130969047;
			
			public const int HotPlateThermoFuseNoOkRadioButton = 2130969048;
			
			public const int HotPlateThermoFuseOkRadioButton = 2130969049;
			
			public const int HotPlateToggleButton = 2130969050;
			
			public const int imageView1 = 2130968905;
			
			public const int imgSplashLogo = 2130968906;
			
			public const int iv_color = 2130969081;
			
			public const int jaltevia_satus_ll_reports = 2130969082;
			
			public const int jaltevia_satus_ll_spareparts = 2130969083;
			
			public const int jaltevia_satus_tv_reports = 2130969084;
			
			public const int linearLayout1 = 2130968907;
			
			public const int linearLayout3 = 2130968908;
			
			public const int OvenAppliancesLayout = 2130969051;
			
			public const int OvenAppliancesToggleButton = 2130969052;
			
			public const int panelCarExamination = 2130969085;
			
			public const int partNoEditText = 2130969086;
			
			public const int PipeApplianceConnectionsNoOkRadioButton = 2130969053;
			
			public const int PipeApplianceConnectionsOkRadioButton = 2130969054;
			
			public const int PipesComment_EditText = 2130969055;
			
			public const int priceEditText = 2130969087;
			
			public const int progress = 2130968909;
			
			public const int progressBar1 = 2130969088;
			
			public const int qtyEditText = 2130969089;
			
			public const int RegulatorHoseNoOkRadioButton = 2130969056;
			
			public const int RegulatorHoseOkRadioButton = 2130969057;
			
			public const int RegulatorOrSwitchNoOkRadioButton = 2130969058;
			
			public const int RegulatorOrSwitchOkRadioButton = 2130969059;
			
			public const int relativeLayout1 = 2130968910;
			
			public const int ReportWV = 2130968829;
			
			public const int result = 2130968911;
			
			public const int scrollView1 = 2130968912;
			
			public const int SecurityInstructionsNoOkRadioButton = 2130969060;
			
			public const int SecurityInstructionsOkRadioButton = 2130969061;
			
			public const int select_blue_tooth_device_listview = 2130969090;
			
			public const int sokEditText = 2130969091;
			
			public const int space1 = 2130968913;
			
			public const int space2 = 2130968914;
			
			public const int space3 = 2130968915;
			
			public const int spare_description = 2130969092;
			
			public const int spare_price = 2130969093;
			
			public const int spare_quantity = 2130969094;
			
			public const int spare_state = 2130969095;
			
			public const int SparePartListItemDescriptionTV = 2130968830;
			
			public const int SparePartListItemPriceTV = 2130968831;
			
			public const int SparePartListItemQuantityTV = 2130968832;
			
			public const int SparePartListItemStatusTV = 2130968833;
			
			public const int stockTvw = 2130969096;
			
			public const int SupplyComment_EditText = 2130969062;
			
			public const int task_details_button_execute = 2130969118;
			
			public const int task_details_layout_operations = 2130969119;
			
			public const int task_details_listview_spareparts = 2130969120;
			
			public const int task_details_scrollview = 2130969121;
			
			public const int task_details_textview_customer = 2130969122;
			
			public const int task_details_textview_customer_phone = 2130969123;
			
			public const int task_details_textview_job = 2130969124;
			
			public const int task_details_textview_product_chassisno = 2130969125;
			
			public const int task_details_textview_product_equipmentcode = 2130969126;
			
			public const int task_details_textview_product_keyno = 2130969127;
			
			public const int task_details_textview_product_name = 2130969128;
			
			public const int task_details_textview_start = 2130969129;
			
			public const int task_details_textview_start_time = 2130969130;
			
			public const int task_details_textview_state = 2130969131;
			
			public const int task_details_textview_text = 2130969132;
			
			public const int task_details_textview_type_time = 2130969133;
			
			public const int task_details_title_text = 2130969134;
			
			public const int TaskDetailsChasissNo = 2130968834;
			
			public const int TaskDetailsCustomerNameTV = 2130968835;
			
			public const int TaskDetailsCustomerPhoneTV = 2130968836;
			
			public const int TaskDetailsDesciptionTV = 2130968837;
			
			public const int TaskDetailsKeyNo = 2130968838;
			
			public const int TaskDetailsLocation = 2130968839;
			
			public const int TaskDetailsOperationsContainerLL = 2130968840;
			
			public const int TaskDetailsProductDescriptionTV = 2130968841;
			
			public const int TaskDetailsScrollContainer = 2130968842;
			
			public const int TaskDetailsSparePartsLV = 2130968843;
			
			public const int TaskDetailsSparePartsTitle = 2130968844;
			
			public const int TaskDetailsStartTaskBTN = 2130968845;
			
			public const int TaskDetailsTaskDateTV = 2130968846;
			
			public const int TaskDetailsTaskSeqNoTV = 2130968847;
			
			public const int TaskDetailsTaskStartTimeAndDurationTV = 2130968848;
			
			public const int TaskDetailsTaskStateTV = 2130968849;
			
			public const int TaskDetailsTimeUsedTV = 2130968850;
			
			public const int TaskDetailsTopLeftLayout = 2130968851;
			
			public const int TaskDetailsTopRightLayout = 2130968852;
			
			public const int TaskDetailsTypeTV = 2130968853;
			
			public const int taskExecute_basisInfo_tv_chassisNo = 2130969097;
			
			public const int taskExecute_basisInfo_tv_keyNo = 2130969098;
			
			public const int taskExecute_basisInfo_tv_location = 2130969099;
			
			public const int taskExecute_bottomBar_bt_createCarExamination = 2130969100;
			
			public const int taskExecute_bottomBar_bt_createImage = 2130969101;
			
			public const int taskExecute_bottomBar_bt_createSparePart = 2130969102;
			
			public const int taskExecute_bottomBar_bt_registerTime = 2130969103;
			
			public const int taskExecute_bottomBar_tv_timer = 2130969104;
			
			public const int taskExecute_bt_reportCarExamination = 2130969105;
			
			public const int taskExecute_imageDisplay_bt_imageToDisplay = 2130969106;
			
			public const int taskExecute_operation_panel_ll_operation = 2130969107;
			
			public const int taskExecute_operation_panel_tv_operation = 2130969108;
			
			public const int taskExecute_relationTask_et_responseDescription = 2130969109;
			
			public const int taskExecute_relationTask_tv_customerName = 2130969110;
			
			public const int taskExecute_relationTask_tv_customerPhoneNo = 2130969111;
			
			public const int taskExecute_relationTask_tv_date = 2130969112;
			
			public const int taskExecute_relationTask_tv_description = 2130969113;
			
			public const int taskExecute_relationTask_tv_productDescription = 2130969114;
			
			public const int taskExecute_relationTask_tv_seqNo = 2130969115;
			
			public const int taskExecute_relationTask_tv_time = 2130969116;
			
			public const int taskExecute_responsesInfo_tv_descriptionResponse = 2130969117;
			
			public const int TaskExecuteAddGasReportBTN = 2130968854;
			
			public const int TaskExecuteAddGasReportRL = 2130968855;
			
			public const int TaskExecuteAddImageBTN = 2130968856;
			
			public const int TaskExecuteAddSparePartLabel = 2130968857;
			
			public const int TaskExecuteAddSparePartsBTN = 2130968858;
			
			public const int TaskExecuteContentLeftLayout = 2130968859;
			
			public const int TaskExecuteContentRightLayout = 2130968860;
			
			public const int TaskExecuteContentRootLayout = 2130968861;
			
			public const int TaskExecuteCustomerNameLabelTV = 2130968862;
			
			public const int TaskExecuteCustomerNameTV = 2130968863;
			
			public const int TaskExecuteCustomerPhoneNoLabelTV = 2130968864;
			
			public const int TaskExecuteCustomerPhoneNoTV = 2130968865;
			
			public const int TaskExecuteCustomerTV = 2130968866;
			
			public const int TaskExecuteJobDescriptionTV = 2130968867;
			
			public const int TaskExecuteJobSeqNoLabelTV = 2130968868;
			
			public const int TaskExecuteJobSeqNoTV = 2130968869;
			
			public const int TaskExecuteJobTV = 2130968870;
			
			public const int TaskExecuteOperationsContainer = 2130968871;
			
			public const int TaskExecuteOperationsTitle = 2130968872;
			
			public const int TaskExecutePauseBTN = 2130968873;
			
			public const int TaskExecuteProductChasissNoET = 2130968874;
			
			public const int TaskExecuteProductChasissNoTV = 2130968875;
			
			public const int TaskExecuteProductDescriptionTV = 2130968876;
			
			public const int TaskExecuteProductKeyNoET = 2130968877;
			
			public const int TaskExecuteProductKeyNoTV = 2130968878;
			
			public const int TaskExecuteProductLocationET = 2130968879;
			
			public const int TaskExecuteProductLocationTV = 2130968880;
			
			public const int TaskExecuteReportsContainer = 2130968881;
			
			public const int TaskExecuteReportsTitleTV = 2130968882;
			
			public const int TaskExecuteResponseDescriptionET = 2130968883;
			
			public const int TaskExecuteSparePartsLV = 2130968884;
			
			public const int TaskExecuteStopBTN = 2130968885;
			
			public const int TaskExecuteTaskDescription = 2130968886;
			
			public const int TaskExecuteTimerTV = 2130968889;
			
			public const int TaskExecuteTimeSlotDateTV = 2130968887;
			
			public const int TaskExecuteTimeSlotStartAndDurationTV = 2130968888;
			
			public const int TasklistDateField = 2130968894;
			
			public const int TasklistHeadlineField = 2130968895;
			
			public const int TaskListItemColor = 2130968890;
			
			public const int TaskListItemProductDescription = 2130968891;
			
			public const int TaskListItemStartTimeAndDuration = 2130968892;
			
			public const int TaskListTasksLV = 2130968893;
			
			public const int tasksLV = 2130969135;
			
			public const int text_job_information = 2130969136;
			
			public const int text_task_information = 2130969137;
			
			public const int textView1 = 2130968916;
			
			public const int textView2 = 2130968917;
			
			public const int textView3 = 2130968918;
			
			public const int textView4 = 2130968919;
			
			public const int Tightness150mbarNoOkRadioButton = 2130969063;
			
			public const int Tightness150mbarOkRadioButton = 2130969064;
			
			public const int TodosComment_EditText = 2130969065;
			
			public const int toolbar = 2130968920;
			
			public const int ToolbarEmployeeNameField = 2130968896;
			
			public const int ToolbarInnerVerticalLinearLayout = 2130968897;
			
			public const int ToolbarLogoNeg = 2130968898;
			
			public const int ToolbarLogoutButton = 2130968899;
			
			public const int ToolbarOuterHorizontalLinearLayout = 2130968900;
			
			public const int twoLineListItem1 = 2130968921;
			
			public const int txtChassisNo = 2130969138;
			
			public const int txtError = 2130969139;
			
			public const int txtPassword = 2130968922;
			
			public const int txtProductName = 2130969140;
			
			public const int txtUserename = 2130968923;
			
			public const int txtUsername = 2130969141;
			
			public const int UserGuideNoOkRadioButton = 2130969066;
			
			public const int UserGuideOkRadioButton = 2130969067;
			
			public const int VentilationsComment_EditText = 2130969068;
			
			public const int VentsForFridgeNoOkRadioButton = 2130969069;
			
			public const int VentsForFridgeOkRadioButton = 2130969070;
			
			public const int VentsForHeaterNoOkRadioButton = 2130969071;
			
			public const int VentsForHeaterOkRadioButton = 2130969072;
			
			public const int webViewReport = 2130969142;
			
			static Id() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Layout {
			
			public const int AddReading = 2131034112;
			
			public const int AddSparePartLayout = 2131034129;
			
			public const int AddSpareParts = 2131034113;
			
			public const int CreateGasReport = 2131034114;
			
			public const int Error = 2131034115;
			
			public const int Login = 2131034116;
			
			public const int Main = 2131034117;
			
			public const int PerformMeasurement = 2131034118;
			
			public const int Report = 2131034119;
			
			public const int SelectBlueToothDevice = 2131034120;
			
			public const int spare_part_list_cell = 2131034134;
			
			public const int SparePartListItem = 2131034121;
			
			public const int task_list_cell = 2131034135;
			
			public const int TaskDetails = 2131034122;
			
			public const int TaskExecute = 2131034123;
			
			public const int Tasklist = 2131034124;
			
			public const int TaskListItem = 2131034125;
			
			public const int Tasks = 2131034133;
			
			public const int Test = 2131034126;
			
			public const int Toolbar = 2131034127;
			
			public const int UpdateApp = 2131034128;
			
			static Layout() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class String {
			
			public const int accessDenied = 2131099851;
			
			public const int addItemsFailed = 2131099852;
			
			public const int addItemsSuccess = 2131099853;
			
			public const int ApplicationName = 2131099648;
			
			public const int BluetoothDeviceNotReady = 2131099820;
			
			public const int BluetoothDeviceSendValue = 2131099821;
			
			public const int BluetoothDeviceValueCouldNotBeConvertet = 2131099822;
			
			public const int Cancel = 2131099823;
			
			public const int CancelGasReportConfirm = 2131099824;
			
			public const int ChassisNo = 2131099649;
			
			public const int Deadline_Short = 2131099825;
			
			public const int Error = 2131099826;
			
			public const int Expected = 2131099827;
			
			public const int GasReportSaved = 2131099828;
			
			public const int general_errorSaveToServer = 2131099854;
			
			public const int HintOperationResponse = 2131099650;
			
			public const int KeyNo = 2131099651;
			
			public const int KeyPassword = 2131099652;
			
			public const int KeyUsername = 2131099653;
			
			public const int LabelAdd = 2131099654;
			
			public const int LabelAddImage = 2131099655;
			
			public const int LabelAddMeasuring = 2131099656;
			
			public const int LabelAddSpareParts = 2131099657;
			
			public const int LabelBluetoothDisabled = 2131099658;
			
			public const int LabelBluetoothEnabled = 2131099659;
			
			public const int LabelCO = 2131099660;
			
			public const int LabelCO2 = 2131099661;
			
			public const int LabelCancel = 2131099662;
			
			public const int LabelCertificatePresent = 2131099663;
			
			public const int LabelChassisNo = 2131099664;
			
			public const int LabelCleaning = 2131099665;
			
			public const int LabelClose = 2131099666;
			
			public const int LabelCombustion = 2131099667;
			
			public const int LabelCombustionCoCorrected = 2131099668;
			
			public const int LabelConnectToDeviceFailed = 2131099669;
			
			public const int LabelCreateGasReport = 2131099670;
			
			public const int LabelCreateGasReportDevice1Title = 2131099671;
			
			public const int LabelCreateGasReportDevice2Title = 2131099672;
			
			public const int LabelCreateGasReportDevice3Title = 2131099673;
			
			public const int LabelCreateGasReportDevice4Title = 2131099674;
			
			public const int LabelCreateGasReportDevice5Title = 2131099675;
			
			public const int LabelCreateGasReportDevice6Title = 2131099676;
			
			public const int LabelCreateGasReportFailed = 2131099677;
			
			public const int LabelCreateGasReportLabel101 = 2131099678;
			
			public const int LabelCreateGasReportLabel102 = 2131099679;
			
			public const int LabelCreateGasReportLabel1025 = 2131099680;
			
			public const int LabelCreateGasReportLabel103 = 2131099681;
			
			public const int LabelCreateGasReportLabel104 = 2131099682;
			
			public const int LabelCreateGasReportLabel105 = 2131099683;
			
			public const int LabelCreateGasReportLabel106 = 2131099684;
			
			public const int LabelCreateGasReportLabel201 = 2131099685;
			
			public const int LabelCreateGasReportLabel202 = 2131099686;
			
			public const int LabelCreateGasReportLabel203 = 2131099687;
			
			public const int LabelCreateGasReportLabel204 = 2131099688;
			
			public const int LabelCreateGasReportLabel205 = 2131099689;
			
			public const int LabelCreateGasReportLabel206 = 2131099690;
			
			public const int LabelCreateGasReportLabel207 = 2131099691;
			
			public const int LabelCreateGasReportLabel208 = 2131099692;
			
			public const int LabelCreateGasReportLabel209 = 2131099693;
			
			public const int LabelCreateGasReportLabel210 = 2131099694;
			
			public const int LabelCreateGasReportLabel211 = 2131099695;
			
			public const int LabelCreateGasReportLabel301 = 2131099696;
			
			public const int LabelCreateGasReportLabel302 = 2131099697;
			
			public const int LabelCreateGasReportLabel303 = 2131099698;
			
			public const int LabelCreateGasReportLabel304 = 2131099699;
			
			public const int LabelCreateGasReportLabel401 = 2131099700;
			
			public const int LabelCreateGasReportLabel402 = 2131099701;
			
			public const int LabelCreateGasReportLabel403 = 2131099702;
			
			public const int LabelCreateGasReportLabel501 = 2131099703;
			
			public const int LabelCreateGasReportLabel502 = 2131099704;
			
			public const int LabelCreateGasReportLabel503 = 2131099705;
			
			public const int LabelCreateGasReportLabel504 = 2131099706;
			
			public const int LabelCreateGasReportLabel505 = 2131099707;
			
			public const int LabelCreateGasReportLabel601 = 2131099708;
			
			public const int LabelCreateGasReportLabel602 = 2131099709;
			
			public const int LabelCreateGasReportLabel603 = 2131099710;
			
			public const int LabelCreateGasReportLabel604 = 2131099711;
			
			public const int LabelCreateGasReportLabel701 = 2131099712;
			
			public const int LabelCreateGasReportLabel702 = 2131099713;
			
			public const int LabelCreateGasReportSection1Title = 2131099714;
			
			public const int LabelCreateGasReportSection2Title = 2131099715;
			
			public const int LabelCreateGasReportSection3Title = 2131099716;
			
			public const int LabelCreateGasReportSection4Title = 2131099717;
			
			public const int LabelCreateGasReportSection5Title = 2131099718;
			
			public const int LabelCreateGasReportSection6Title = 2131099719;
			
			public const int LabelCreateGasReportSection7Title = 2131099720;
			
			public const int LabelCreateGasReportTitle = 2131099721;
			
			public const int LabelCustomerInformation = 2131099722;
			
			public const int LabelCustomerName = 2131099723;
			
			public const int LabelCustomerPhoneNo = 2131099724;
			
			public const int LabelDataFromDeviceReceived = 2131099725;
			
			public const int LabelDeadline = 2131099726;
			
			public const int LabelDeviceDoesNotSupportBluetooth = 2131099727;
			
			public const int LabelEnd = 2131099728;
			
			public const int LabelEndGasReportWithoutSavingDescription = 2131099729;
			
			public const int LabelEndTask = 2131099730;
			
			public const int LabelEndTaskDescription = 2131099731;
			
			public const int LabelExpected = 2131099732;
			
			public const int LabelFlameStability = 2131099733;
			
			public const int LabelFluegas = 2131099734;
			
			public const int LabelGasReportCreated = 2131099735;
			
			public const int LabelItemStockStatus = 2131099736;
			
			public const int LabelJobSeqNo = 2131099737;
			
			public const int LabelJobTitle = 2131099738;
			
			public const int LabelKeyNo = 2131099739;
			
			public const int LabelLocation = 2131099740;
			
			public const int LabelLogin = 2131099741;
			
			public const int LabelLogout = 2131099742;
			
			public const int LabelManufacturer = 2131099743;
			
			public const int LabelMinutesShort = 2131099744;
			
			public const int LabelNotOk = 2131099745;
			
			public const int LabelOk = 2131099746;
			
			public const int LabelOperations = 2131099747;
			
			public const int LabelParsingDataFromDeviceFailed = 2131099748;
			
			public const int LabelPartName = 2131099749;
			
			public const int LabelPartNo = 2131099750;
			
			public const int LabelPassword = 2131099751;
			
			public const int LabelPerformMeasurement = 2131099752;
			
			public const int LabelPerformed = 2131099753;
			
			public const int LabelPrice = 2131099754;
			
			public const int LabelQuantity = 2131099755;
			
			public const int LabelReports = 2131099756;
			
			public const int LabelSave = 2131099757;
			
			public const int LabelSaveReading = 2131099758;
			
			public const int LabelSaveTaskOperationReponsefailed = 2131099759;
			
			public const int LabelSearch = 2131099760;
			
			public const int LabelSpareParts = 2131099761;
			
			public const int LabelStartBluetoothDiscovery = 2131099762;
			
			public const int LabelStartBluetoothDiscoveryFailed = 2131099763;
			
			public const int LabelTaskOperationReponseSaved = 2131099764;
			
			public const int LabelTaskType = 2131099765;
			
			public const int LabelThermofuse = 2131099766;
			
			public const int LabelTimeSlotDescription = 2131099767;
			
			public const int LabelTodaysTasks = 2131099768;
			
			public const int LabelType = 2131099769;
			
			public const int LabelUnknownReading = 2131099770;
			
			public const int LabelUsername = 2131099771;
			
			public const int Minutes_Short_Form = 2131099829;
			
			public const int MsgBluetoothEnabledFailt = 2131099830;
			
			public const int MsgBluetoothEnabledSuccess = 2131099831;
			
			public const int MsgNoBluetooth = 2131099832;
			
			public const int MsgSelectDeviceSechError = 2131099833;
			
			public const int MsgSelectDeviceSeching = 2131099834;
			
			public const int No = 2131099835;
			
			public const int SpartPartStatus0 = 2131099772;
			
			public const int SpartPartStatus1 = 2131099773;
			
			public const int SpartPartStatus2 = 2131099774;
			
			public const int SpartPartStatus3 = 2131099775;
			
			public const int SpartPartStatus4 = 2131099776;
			
			public const int SpartPartStatus5 = 2131099777;
			
			public const int SpartPartStatus6 = 2131099778;
			
			public const int SpartPartStatus7 = 2131099779;
			
			public const int Status_Closed = 2131099836;
			
			public const int Status_DriverPay = 2131099837;
			
			public const int Status_InstallPart = 2131099838;
			
			public const int Status_New = 2131099839;
			
			public const int Status_PartInstalled = 2131099840;
			
			public const int Status_PartsReceived = 2131099841;
			
			public const int Status_PartsRequest = 2131099842;
			
			public const int Status_Unknown = 2131099843;
			
			public const int stock = 2131099855;
			
			public const int task_create_createTask_equipmentcode = 2131099866;
			
			public const int task_create_createTask_title = 2131099867;
			
			public const int task_details_chassis = 2131099868;
			
			public const int task_details_keyno = 2131099869;
			
			public const int task_type_battery = 2131099870;
			
			public const int task_type_bulb = 2131099871;
			
			public const int task_type_climate = 2131099872;
			
			public const int task_type_crash = 2131099873;
			
			public const int task_type_electronic = 2131099874;
			
			public const int task_type_glass = 2131099875;
			
			public const int task_type_headlight = 2131099876;
			
			public const int task_type_key = 2131099877;
			
			public const int task_type_light = 2131099878;
			
			public const int task_type_mechanics = 2131099879;
			
			public const int task_type_mobile = 2131099880;
			
			public const int task_type_other = 2131099881;
			
			public const int task_type_overhaling = 2131099882;
			
			public const int task_type_paint = 2131099883;
			
			public const int task_type_park = 2131099884;
			
			public const int task_type_tire = 2131099885;
			
			public const int taskExecute_AlertDialogApprove = 2131099856;
			
			public const int taskExecute_AlertDialogDeny = 2131099857;
			
			public const int taskExecute_AlertDialogMessage = 2131099858;
			
			public const int taskExecute_AlertDialogTile = 2131099859;
			
			public const int taskExecute_error_save_image_fail = 2131099860;
			
			public const int taskExecute_error_save_image_success = 2131099861;
			
			public const int taskExecute_error_save_productAttribute = 2131099862;
			
			public const int taskExecute_error_save_timeslotResponseDescription = 2131099863;
			
			public const int taskExecute_message_save_operationResponse = 2131099864;
			
			public const int taskExecute_operation_hint_notes = 2131099865;
			
			public const int TaskStateBreak = 2131099844;
			
			public const int TaskStateFinished = 2131099845;
			
			public const int TaskStateIntervene = 2131099846;
			
			public const int TaskStateMissingParts = 2131099780;
			
			public const int TaskStateMissingVehicle = 2131099781;
			
			public const int TaskStateMissingVehicleAndParts = 2131099782;
			
			public const int TaskStatePaused = 2131099847;
			
			public const int TaskStateReady = 2131099783;
			
			public const int TaskStateReported = 2131099848;
			
			public const int TaskStateStarted = 2131099849;
			
			public const int TaskStateUnknown = 2131099784;
			
			public const int TaskStateWarrantyAppliedFor = 2131099785;
			
			public const int TaskStateWarrantyApprovedReady = 2131099786;
			
			public const int TaskType0 = 2131099787;
			
			public const int TaskType1 = 2131099788;
			
			public const int TaskType10 = 2131099789;
			
			public const int TaskType11 = 2131099790;
			
			public const int TaskType12 = 2131099791;
			
			public const int TaskType13 = 2131099792;
			
			public const int TaskType14 = 2131099793;
			
			public const int TaskType2 = 2131099794;
			
			public const int TaskType3 = 2131099795;
			
			public const int TaskType4 = 2131099796;
			
			public const int TaskType5 = 2131099797;
			
			public const int TaskType6 = 2131099798;
			
			public const int TaskType7 = 2131099799;
			
			public const int TaskType8 = 2131099800;
			
			public const int TaskType9 = 2131099801;
			
			public const int TaskTypeUnknown = 2131099802;
			
			public const int ToastAddImageToTaskCompleted = 2131099803;
			
			public const int ToastAddImageToTaskFailed = 2131099804;
			
			public const int ToastAddSparePartFailed = 2131099805;
			
			public const int ToastAddSparePartSucceeded = 2131099806;
			
			public const int ToastCreatePictureDirectoryFailed = 2131099807;
			
			public const int ToastInvalidLogin = 2131099808;
			
			public const int ToastMeasuringSaved = 2131099809;
			
			public const int ToastOperationFailed = 2131099810;
			
			public const int ToastRegisterTimeUsedFailed = 2131099811;
			
			public const int ToastSaveMeasuringFailed = 2131099812;
			
			public const int ToastUpdateProductFailed = 2131099813;
			
			public const int library_name = 2131099814;
			
			public const int promptClosingPressure = 2131099815;
			
			public const int promptDischargePressure = 2131099816;
			
			public const int promptGasCylinderCount = 2131099817;
			
			public const int promptGasCylinderType = 2131099818;
			
			public const int promptManufacturer = 2131099819;
			
			public const int Used = 2131099850;
			
			static String() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			public const int radionbutton = 2131165184;
			
			static Style() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
