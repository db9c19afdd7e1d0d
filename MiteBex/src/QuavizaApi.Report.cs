using MiteBex.Model;
using MiteBex.Repository;

namespace MiteBex
{
    public partial class QuavizaApi
    {
        #region Gas Report
        /// <summary>
        /// Sends the measuring request to the service and returns the parsed measure, or null when
        /// the response is empty.
        /// </summary>
        public GasMeasure Parse(Token token, GasMeasuringRequest gasMeasuringRequest)
        {
            return ReportRepository.Instance.Parse(token, gasMeasuringRequest);
        }

        /// <summary>
        /// If the task already have a gasmeasurement then update it, if not then insert it
        /// </summary>
        public bool UpsetGasReport(Token token, GasReport gasReportRequest)
        {
            return ReportRepository.Instance.UpsetGasReport(token, gasReportRequest);
        }

        public GasReport GetGasReport(Token token, int taskId)
        {
            return ReportRepository.Instance.GetGasReport(token, taskId);
        }
        #endregion
    }
}
