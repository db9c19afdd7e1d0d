// Stand-in for the Quaviza web API, its report site and the app's update download (ASP.NET Core, data in memory).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using MiteBex.Model;
using Newtonsoft.Json;

namespace QuavizaServer
{
    public static class Server
    {
        public static void Main(string[] args)
        {
            string url = "http://127.0.0.1:5080", seed = null, install = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--urls") url = args[i + 1];
                else if (args[i] == "--seed") seed = args[i + 1];
                else if (args[i] == "--install") install = args[i + 1];
                else { Console.Error.WriteLine("usage: [--urls URL] [--seed FILE] [--install DIR]"); Environment.Exit(2); }
            }
            var app = Start(url, seed, install);
            Console.WriteLine("Quaviza server stand-in listening on " + url);
            app.WaitForShutdown();
        }

        /// <summary>Starts the server on url; seed.json and install/ beside the assembly unless named.</summary>
        public static WebApplication Start(string url, string seedFile = null, string installDir = null)
        {
            string dir = Path.GetDirectoryName(typeof(Server).Assembly.Location);
            var store = Store.Load(seedFile ?? Path.Combine(dir, "seed.json"));
            installDir = Path.GetFullPath(installDir ?? Path.Combine(dir, "install"));

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = dir });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);
            builder.Services.AddSingleton(store);
            var app = builder.Build();

            app.MapPost("/v1/access/login/employee", (HttpRequest req) => Do<Login>(req, store, l =>
            {
                var e = store.Employees.FirstOrDefault(m => !string.IsNullOrEmpty(l.Username) && m.Username == l.Username && m.Password == l.Password);
                return e == null ? Results.Unauthorized() : Json(e);
            }));
            app.MapGet("/v1/workshop/util/systeminformation", () => Json(new SystemInformation { AppVersion = store.AppVersion }));

            var api = app.MapGroup("/v1/{r:int}/workshop").AddEndpointFilter((ctx, next) =>
            {
                var h = ctx.HttpContext.Request.Headers.Authorization.ToString();
                int r = int.Parse((string)ctx.HttpContext.Request.RouteValues["r"]);
                lock (store)
                    if (!h.StartsWith("Bearer ") || store.Employee(r, h.Substring(7).Trim()) == null)
                        return new System.Threading.Tasks.ValueTask<object>(Results.Unauthorized());
                return next(ctx);
            });

            api.MapGet("task/list", (int r, int employeeId) =>
            {
                lock (store) return Json(store.Tasks.Where(t => t.Task.ResellerId == r && t.EmployeeId == employeeId).Select(t => t.Task).OrderBy(t => t.Start));
            });
            api.MapGet("task/Get", (int r, int id) =>
            {
                lock (store) { var t = store.FindTask(r, id); return t == null ? Results.NotFound() : Json(t.Task); }
            });
            api.MapPut("task/Update", (int r, HttpRequest req) => Do<MiteBex.Model.Task>(req, store, b =>
            {
                var t = store.FindTask(r, b.Id);
                if (t == null) return Results.NotFound();
                t.Task.ResponseDescription = b.ResponseMessage;
                return Json(t.Task);
            }));
            api.MapPut("task/operationresponse/update", (int r, HttpRequest req) => Do<TaskOperation>(req, store, b =>
            {
                var op = store.Tasks.Where(t => t.Task.ResellerId == r).SelectMany(t => t.Task.Operations ?? new System.Collections.Generic.List<TaskOperation>()).FirstOrDefault(o => o.Id == b.Id);
                if (op == null) return Results.NotFound();
                if (b.Note != null) { op.Note = b.Note; return Json(op); }
                var resp = b.ResponseId == null ? null : op.Responses?.FirstOrDefault(m => m.Id == b.ResponseId);
                if (b.ResponseId != null && resp == null) return Results.NotFound();
                op.ResponseId = resp?.Id;
                op.ResponseDescription = resp?.Description;
                return Json(op);
            }));
            api.MapPut("task/updateproductattribute", (int r, HttpRequest req) => Do<ProductAttribute>(req, store, b =>
            {
                var jobs = store.Tasks.Where(t => t.Task.ResellerId == r && t.Task.Job?.Id == b.JobId).Select(t => t.Task.Job).ToList();
                if (jobs.Count == 0) return Results.NotFound();
                if (b.ProductAttributeId != 391 && b.ProductAttributeId != 392 && b.ProductAttributeId != 875) return Results.BadRequest();
                foreach (var j in jobs)
                {
                    if (b.ProductAttributeId == 391) j.ProductChassisNo = b.Value;
                    else if (b.ProductAttributeId == 392) j.ProductKeyNo = b.Value;
                    else j.ProductLocation = b.Value;
                }
                return Json(jobs[0]);
            }));
            api.MapPost("task/registerTime", (int r, HttpRequest req) => Do<TaskTimeUsed>(req, store, b =>
            {
                var t = store.FindTask(r, b.TimeSlotId);
                if (t == null) return Results.NotFound();
                t.AddTime(b);
                return Json(new { t.Task.Id, t.Task.Used });
            }));
            api.MapPut("task/completed", (int r, HttpRequest req) => Do<MiteBex.Model.Task>(req, store, b =>
            {
                var t = store.FindTask(r, b.Id);
                if (t == null) return Results.NotFound();
                t.Task.Done = true;
                return Json(new { t.Task.Id, t.Task.Done });
            }));
            api.MapPost("task/items", (int r, HttpRequest req) => Do<TaskItem>(req, store, b =>
            {
                var t = store.FindTask(r, b.TaskId);
                if (t == null) return Results.NotFound();
                b.Id = store.Tasks.SelectMany(m => m.Task.TaskItems ?? new System.Collections.Generic.List<TaskItem>()).Select(m => m.Id).DefaultIfEmpty(0).Max() + 1;
                (t.Task.TaskItems ??= new System.Collections.Generic.List<TaskItem>()).Add(b);
                return Json(b);
            }));
            api.MapPost("task/images/create", (int r, HttpRequest req) => Do<TaskImage>(req, store, b =>
            {
                var t = store.FindTask(r, b.TaskId);
                if (t == null || b.BitmapData == null) return t == null ? Results.NotFound() : Results.BadRequest();
                t.Images.Add(b);
                return Json(new { b.TaskId, b.Name, Size = b.BitmapData.Length });
            }));
            api.MapPost("item/search", (int r, HttpRequest req) => Do<SearchRequest>(req, store, b =>
            {
                var item = string.IsNullOrEmpty(b.text) ? null : store.Items.FirstOrDefault(i => i.ResellerId == r && (i.EAN == b.text || i.PartNo == b.text));
                return item == null ? Results.NotFound() : Json(item);
            }));
            api.MapPost("report/gasreport/parse", (HttpRequest req) => Do<GasMeasuringRequest>(req, store, b =>
            {
                var m = new GasMeasure();
                int found = 0;
                foreach (Match x in Regex.Matches(b.Data ?? "", @"^[ \t]*(CO2|COref|CO)[ \t]+(\d+(?:\.\d+)?)[ \t]*(\S+)[ \t]*\r?$", RegexOptions.IgnoreCase | RegexOptions.Multiline))
                {
                    decimal v = decimal.Parse(x.Groups[2].Value, CultureInfo.InvariantCulture);
                    string name = x.Groups[1].Value.ToUpperInvariant(), unit = x.Groups[3].Value;
                    if (name == "CO") { m.COValue = v; m.COUnit = unit; found |= 1; }
                    else if (name == "CO2") { m.CO2Value = v; m.CO2Unit = unit; found |= 2; }
                    else { m.CORefValue = v; m.CORefUnit = unit; found |= 4; }
                }
                return found == 7 ? Json(m) : Results.BadRequest();
            }));
            api.MapPost("report/gasreport/upset", (int r, HttpRequest req) => Do<GasReport>(req, store, b =>
            {
                if (store.FindTask(r, b.WorkShopOrderJobTimesId) == null) return Results.NotFound();
                store.GasReports.TryGetValue(b.WorkShopOrderJobTimesId, out var old);
                b.Id = old?.Id ?? store.GasReports.Values.Select(g => g.Id).DefaultIfEmpty(0).Max() + 1;
                b.CreateDate = old?.CreateDate ?? DateTime.Now;
                b.LastUpdateDate = DateTime.Now;
                foreach (var a in b.Appliances ?? new System.Collections.Generic.List<GasReportAppliance>()) a.GasReportId = b.Id;
                store.GasReports[b.WorkShopOrderJobTimesId] = b;
                return Json(b);
            }));
            api.MapGet("report/gasreport/get", (int r, int taskId) =>
            {
                lock (store)
                    return store.FindTask(r, taskId) != null && store.GasReports.TryGetValue(taskId, out var g) ? Json(g) : Results.NotFound();
            });

            app.MapGet("/Admin/Account/ReportLogin", (string usr, string psw, int? rid) =>
            {
                lock (store)
                {
                    var e = store.Employees.FirstOrDefault(m => !string.IsNullOrEmpty(usr) && m.Username == usr && m.Password == psw);
                    var t = e == null ? null : store.Tasks.FirstOrDefault(m => m.Task.ResellerId == e.ResellerId && m.Task.Reports != null && m.Task.Reports.Any(x => x.Id == rid));
                    if (t == null)
                        return Html("<h1>401 Adgang nægtet</h1><p>Ukendt bruger eller rapport.</p>", 401);
                    var rep = t.Task.Reports.First(x => x.Id == rid);
                    return Html($"<h1>{WebUtility.HtmlEncode(rep.Name)}</h1><p>Rapport {rep.Id} (skabelon {rep.TemplateId})</p>" +
                        $"<p>Opgave {t.Task.Id}: {WebUtility.HtmlEncode(t.Task.Description)}</p><p>{WebUtility.HtmlEncode(t.Task.Job?.ProductDescription)}</p><p>Medarbejder: {WebUtility.HtmlEncode(e.Name)}</p>", 200);
                }
            });
            app.MapGet("/install/{version}/Quaviza.Workshop.apk", (string version) =>
            {
                string file = Path.GetFullPath(Path.Combine(installDir, version, "Quaviza.Workshop.apk"));
                return file.StartsWith(installDir + Path.DirectorySeparatorChar) && File.Exists(file)
                    ? Results.File(file, "application/vnd.android.package-archive") : Results.NotFound();
            });

            app.Start();
            return app;
        }

        public class SearchRequest { public int id; public string text; }

        static IResult Json(object o) => Results.Content(JsonConvert.SerializeObject(o), "application/json");

        static IResult Html(string body, int status) =>
            Results.Content("<!DOCTYPE html><html><head><meta charset=\"utf-8\"></head><body>" + body + "</body></html>", "text/html; charset=utf-8", null, status);

        /// <summary>Reads the JSON body (400 if unreadable) and runs f on it under the store's lock.</summary>
        static async System.Threading.Tasks.Task<IResult> Do<T>(HttpRequest req, Store store, Func<T, IResult> f) where T : class
        {
            T body;
            try { body = JsonConvert.DeserializeObject<T>(await new StreamReader(req.Body).ReadToEndAsync()); }
            catch (JsonException) { return Results.BadRequest(); }
            if (body == null) return Results.BadRequest();
            lock (store) return f(body);
        }
    }
}
