/*
 * Holds the Web API settings (request timeout, Expect-100-continue and base URL). The constructor
 * fills in defaults, and Load can override them from the appSettings of a config file placed next
 * to the executing assembly. Keys are matched case-insensitively and unknown keys are ignored.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace Evnevo.SalLinkWebApi.BOXClient.Env
{
  /// <summary>
  /// モジュール設定クラス
  /// </summary>
  internal class ModuleConfig
  {
    #region 静的定数
    private static readonly string _prdSalLinkWebApiUrl = "https://box-service.example/api/api/";              // 本番環境(SalLinkWebApiUrl)
    #endregion

    #region dllconfigファイルを取込んで、ローカル変数に格納するメソッド
    private bool _loaded = false;

    /// <summary>
    /// configファイル取得
    /// </summary>
    /// <returns></returns>
    private Configuration GetConfig(Assembly assembly, string fileName)
    {
      // Resolves the file name against this assembly's folder, not the process working directory.
      string dllPath = Path.Combine(Path.GetDirectoryName(assembly.Location), fileName);
      if (!File.Exists(dllPath))
      {
        // Returns null when the file is missing, which Load treats as "keep the defaults".
        return null;
      }

      ExeConfigurationFileMap exeFileMap = new ExeConfigurationFileMap();
      exeFileMap.ExeConfigFilename = dllPath;
      return ConfigurationManager.OpenMappedExeConfiguration(exeFileMap, ConfigurationUserLevel.None);
    }

    protected void ParseConfig(string key, string value)
    {
      switch (key)
      {
        case "timeout":
          // The value must be a TimeSpan string: "00:02:30" gives 150000 ms. Malformed text throws
          // FormatException out of Load.
          this.WebRequestTimeout = (int)TimeSpan.Parse(value).TotalMilliseconds;
          break;

        case "expect100countinue":
          // Accepts only "true" or "false" in any letter case. Any other value throws.
          this.Expect100Continue = Boolean.Parse(value);
          break;

        case "webboxapiurl":
          this.WebApiUrl = value;
          break;

        default:
          break;
      }
    }

    /// <summary>
    /// モジュール設定ファイルを読込む
    /// </summary>
    /// <param name="fileName">ファイル名</param>
    /// <param name="force"></param>
    public void Load(string fileName, bool force = false)
    {
      // After the first call, further calls do nothing unless force is true.
      if (!this._loaded || force)
      {
        var config = GetConfig(Assembly.GetExecutingAssembly(), fileName);

        if (config != null)
        {
          var appConfig = config.AppSettings;
          if (appConfig != null)
          {
            foreach (var key in appConfig.Settings.AllKeys)
            {
              // Lowercasing the key lets "Timeout" or "TIMEOUT" match the "timeout" case.
              ParseConfig(key.ToLowerInvariant(), appConfig.Settings[key].Value);
            }
          }
        }
      }
      // Set even when the file was missing, so a later Load without force will not look for the
      // file again.
      this._loaded = true;
    }

    #endregion

    public ModuleConfig()
    {
      // The default of five minutes comes to 300000 ms.
      this.WebRequestTimeout = (int)new TimeSpan(0, 5, 0).TotalMilliseconds;
      this.Expect100Continue = true;
      this.WebApiUrl = _prdSalLinkWebApiUrl;
    }

    public int WebRequestTimeout { get; set; }
    public bool Expect100Continue { get; set; }
    public string WebApiUrl { get; set; }
  }
}
