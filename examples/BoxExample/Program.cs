// Calls each job of SLCAccess against the document-box stand-in named in Evnevo.SalLinkWebApi.Client.config.
using System;
using Evnevo.SalLinkWebApi.BOXClient;
using Evnevo.SalLinkWebApi.BOXClient.ComStruct;

class Program
{
    static void Main()
    {
        // sample.json names its attachment relative to this folder.
        Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        ISLCAccess access = new SLCAccess();
        // The return code is printed but not checked, so the later calls run even after a failed
        // Init.
        Console.WriteLine("Init: " + access.Init(out var exceptionMsg) + " " + exceptionMsg);
        Console.WriteLine("ChkConToNetBOX: " + access.ChkConToNetBOX());

        var account = new SLCAccountStruct { ProductKey = "PK-0001-DEMO", Password = "demo-pass" };
        // Authenticate takes the account by ref and gives the token and office list that
        // JigyoshoAuth, HanbaiUploadData and DeAuthenticate then use.
        var code = access.Authenticate(ref account, out var offices, out var token, out var errMsg);
        Console.WriteLine("Authenticate: " + code + " token=" + token + " " + errMsg);
        // A null office list is taken as a failed sign-in, and the rest is skipped because it
        // needs a token and an office.
        if (offices == null)
        {
            return;
        }
        foreach (var office in offices)
        {
            Console.WriteLine("  office " + office.UniCCd + " " + office.JigyoshoName);
        }

        // The first office is chosen, and its confirmed UniCCd, not the one sent, is passed to the
        // upload.
        code = access.JigyoshoAuth(token, offices[0].UniCCd, out var uniCCd, out errMsg);
        Console.WriteLine("JigyoshoAuth: " + code + " UniCCd=" + uniCCd + " " + errMsg);

        // One JSON file with no PDF. GetDataJsonFile reads it only to print the record count,
        // while HanbaiUploadData gets the same paths and their count.
        var jsonPath = new[] { new JsonPathStruct { FileData = "sample.json", PDFFilePath = "" } };
        code = access.GetDataJsonFile(jsonPath, out var records);
        Console.WriteLine("GetDataJsonFile: " + code + " records=" + records?.Length);
        code = access.HanbaiUploadData(token, uniCCd, jsonPath, jsonPath.Length, out var result, out errMsg);
        Console.WriteLine("HanbaiUploadData: " + code + " result=" + result + " " + errMsg);

        // The token is ended last, whatever the upload returned.
        Console.WriteLine("DeAuthenticate: " + access.DeAuthenticate(token, out errMsg) + " " + errMsg);
    }
}
