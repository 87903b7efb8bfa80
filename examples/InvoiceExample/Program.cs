// Calls each job of IWAMAccess against the invoice-registration stand-in named in App.config.
using System;
using Evnevo.InvoiceWebApiMgr;
using Evnevo.InvoiceWebApiMgr.Models;

class Program
{
    static void Main()
    {
        IIWAMAccess access = new IWAMAccess();
        access.Initiate(Defines.APP_SYMBOL_SEL, "DEMO-APP-ID");
        Console.WriteLine("ChkConnectedToInternet: " + access.ChkConnectedToInternet());

        // Two comma-separated numbers; the last argument 1 asks for every past state of each
        // registration, and 0 asks only for the current one.
        var code = access.GetDataByNumber("T1000000000001,T2000000000002", (int)TYPE.JSON, 1, out var json, out var errLogMsg);
        Print("GetDataByNumber", code, json, errLogMsg);
        // Records whose update date falls between the two dates, with both days included.
        code = access.GetDataByTime("2024-01-01", "2024-12-31", (int)TYPE.JSON, out json, out errLogMsg);
        Print("GetDataByTime", code, json, errLogMsg);
        // Each number's record as it stood on the given day.
        code = access.GetDataByNumTime("T1000000000001,T3000000000003", "2024-01-01", (int)TYPE.JSON, out json, out errLogMsg);
        Print("GetDataByNumTime", code, json, errLogMsg);
        // An unknown number gives an error code, and Print still runs with the returned object.
        code = access.GetDataByNumber("T9999999999999", (int)TYPE.JSON, 0, out json, out errLogMsg);
        Print("GetDataByNumber (not registered)", code, json, errLogMsg);
    }

    /// <summary>
    /// publicInfo is null when nothing matched, as for a number not registered, so an empty array
    /// stands in for the loop.
    /// </summary>
    static void Print(string job, IWAMErrCode code, IWAMRegistratedNumberInfo json, string errLogMsg)
    {
        Console.WriteLine(job + ": " + code + " count=" + json.count + " lastUpdateDate=" + json.lastUpdateDate + " " + errLogMsg);
        foreach (var info in json.publicInfo ?? new IWAMPublicInfo[0])
        {
            Console.WriteLine("  " + info.sequenceNumber + " " + info.registratedNumber + " process=" + info.process +
                " latest=" + info.latest + " updated " + info.updateDate + " " + info.name + info.tradeName + " " + info.address);
        }
    }
}
