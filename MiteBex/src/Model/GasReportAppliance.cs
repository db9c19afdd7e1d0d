/*
 * Results for one appliance within a GasReport: its type, manufacturer and model, nullable check
 * results and combustion readings, and the raw measurement data as a string.
 */
using System;

namespace MiteBex.Model
{
    public class GasReportAppliance
    {
        public int Id { get; set; }
        public int GasReportId { get; set; }

        /// <summary>
        /// An unset Type reads as Unknown, because that member has the value 0.
        /// </summary>
        public GasApplianceTypes Type { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }

        public bool? IsThermoFuseOk { get; set; }
        public bool? IsFlameStabilityOk { get; set; }
        public decimal? CombustionCo { get; set; }
        public decimal? CombustionCo2 { get; set; }
        public decimal? CombustionCoCorrected { get; set; }
        public bool? IsCleaned { get; set; }
        public bool? IsCertificatePresent { get; set; }

        public string RawMeasureData { get; set; }
    }

    /// <summary>
    /// Ovens and CooktopHob share the values of Oven and Cooktop, so either name stores 4 or 5, and
    /// turning 4 or 5 back into text gives one of the two names, not a fixed one.
    /// </summary>
    public enum GasApplianceTypes
    {
        Unknown = 0,
        Fridge = 1,
        Heater = 2,
        WaterHeater = 3,
        Oven = 4,
        Cooktop = 5,
        RoomTest = 6,
        Ovens = Oven,
        CooktopHob = Cooktop,
        GasCookingEquipment = 7,
        HotPlate = 8,
        HeaterCooktop = 9
    }
}
