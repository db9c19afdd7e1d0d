/*
 * Gas report for a workshop order, grouped into supply, pipes, ventilation, appliances and
 * documentation sections, each made of checks and a free-text comment, followed by result fields.
 * Appliances holds one GasReportAppliance per checked appliance, each pointing back through its
 * GasReportId. The constructor starts that list empty, so callers can add appliances without first
 * checking for null.
 */
using System;
using System.Collections.Generic;

namespace MiteBex.Model
{
    public class GasReport
    {
        public GasReport()
        {
            this.Appliances = new List<GasReportAppliance>();
        }

        public int Id { get; set; }
        public int WorkShopOrderId { get; set; }
        public int WorkShopOrderJobTimesId { get; set; }
        /// <summary>
        /// Both dates are nullable, so a report can exist with no create or update time recorded.
        /// </summary>
        public DateTime? LastUpdateDate { get; set; }
        public DateTime? CreateDate { get; set; }
        public int Seq { get; set; }
        public int DealerId { get; set; }
        public int CustomerId { get; set; }

        /// <summary>
        /// Supply section: cylinder and tank details, pass or fail checks, the two pressures as
        /// whole ints, and a comment.
        /// </summary>
        public int GasCylinderCount { get; set; }
        public string GasCylinderType { get; set; }
        public string GasTank { get; set; }
        public string GasTankType { get; set; }
        public bool IsGasCylinderCompartmentOk { get; set; }
        public bool IsRegulaterOrSwitchOk { get; set; }
        public int DischargePressure { get; set; }
        public int ClosingPressure { get; set; }
        public bool IsRegulatorHoseOk { get; set; }
        public string SupplyComment { get; set; }

        public bool IsPipeApplianceConnectionsOk { get; set; }
        public bool IsApplianceValvesOk { get; set; }
        public bool IsTightness150mbarOk { get; set; }
        public string PipesComment { get; set; }

        public bool IsAppliancesFreshAirVentsOk { get; set; }
        /// <summary>
        /// Unlike the appliance vent check above, this and the appliance section checks are
        /// nullable, so an unanswered check stays null instead of reading as false.
        /// </summary>
        public bool? IsGeneralFreshAirVentsOk { get; set; }
        public string VentilationsComment { get; set; }

        public bool? IsAppliancesFunctionControlOk { get; set; }
        public bool? IsVentsForFridgeOk { get; set; }
        public bool? IsVentsForHeaterOk { get; set; }
        public string AppliancesComment { get; set; }

        public bool IsUserGuideOk { get; set; }
        public bool IsApplianceGuidesOk { get; set; }
        public bool IsSecurityInstructionsOk { get; set; }
        public string DocumentationComment { get; set; }

        public string ResultErrorComment { get; set; }
        public string ResultToDo { get; set; }
        /// <summary>
        /// Held as a string, unlike the int ids above.
        /// </summary>
        public string SafetyInspectionCompanyId { get; set; }

        /// <summary>
        /// The setter is public, so the list set up by the constructor can still be replaced, or
        /// set to null, afterwards.
        /// </summary>
        public List<GasReportAppliance> Appliances { get; set; }
    }
}
