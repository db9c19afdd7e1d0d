/*
 * Wraps the gas report routes under the token's reseller: parsing a measuring request into a
 * GasMeasure, upserting a GasReport, and fetching a task's GasReport. Each call serializes its
 * input with Json.NET and goes through WebApiWrapper. The reads return null on an empty reply.
 */
using MiteBex.Model;
using MiteBex.Service;
using Newtonsoft.Json;

namespace MiteBex.Repository
{
    class ReportRepository
    {
        static ReportRepository _instance;
        private ReportRepository()
        { }

        public static ReportRepository Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ReportRepository();
                return _instance;
            }
        }
        internal GasMeasure Parse(Token token, GasMeasuringRequest gasMeasuringRequest)
        {
            var response = WebApiWrapper.Execute(token, $"{token.ResellerId}/workshop/report/gasreport/parse", "Post", JsonConvert.SerializeObject(gasMeasuringRequest));
            if(!string.IsNullOrEmpty(response))
            {
                return JsonConvert.DeserializeObject<GasMeasure>(response);
            }
            return null;
        }

        internal bool UpsetGasReport(Token token, GasReport gasReport)
        {
            // Success is whatever flag ExecuteNonQuery returns; no body is read back.
            return WebApiWrapper.ExecuteNonQuery(token, $"{token.ResellerId}/workshop/report/gasreport/upset", "POST", JsonConvert.SerializeObject(gasReport));
        }

        internal GasReport GetGasReport(Token token, int taskId)
        {
            // The task id travels in the query string and no body is sent, which is why the
            // payload is null.
            var response = WebApiWrapper.Execute(token, $"{token.ResellerId}/workshop/report/gasreport/get?taskId={taskId}", "Get", null);
            if(!string.IsNullOrEmpty(response))
            {
                return JsonConvert.DeserializeObject<GasReport>(response);
            }
            return null;
        }
    }
}
