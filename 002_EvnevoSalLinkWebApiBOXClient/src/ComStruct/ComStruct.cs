/*
 * Declares the value types exchanged with COM callers: account credentials, business-office
 * entries, JSON and PDF path pairs, and sales data records holding nested file and line-item
 * arrays. The MarshalAs attributes fix each field's COM type. Strings cross as BSTR, integers keep
 * their stated width, decimals become COM CURRENCY, and nested arrays become SAFEARRAYs of
 * records. Because the structs are ComVisible, unmanaged code sees them as user-defined types with
 * this same field order.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.AccessControl;

namespace Evnevo.SalLinkWebApi.BOXClient.ComStruct
{
  /// <summary>
  /// SL認証情報クラス
  /// </summary>
  [ComVisible(true)]
  public struct SLCAccountStruct
  {
    /// <summary>
    /// BStr makes each string cross COM as a length-prefixed BSTR, so the caller must allocate and
    /// free it with the COM string functions.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public string ProductKey;             // プロダクトキー
    [MarshalAs(UnmanagedType.BStr)]
    public string Password;               // パスワード
  }

  /// <summary>
  /// 事業所 構造体
  /// </summary>
  [ComVisible(true)]
  public struct JigyoshoStruct
  {
    /// <summary>
    /// I8 gives the company code a full 64-bit integer on the COM side, matching the Int64 uniCCd
    /// parameters used by the access methods.
    /// </summary>
    [MarshalAs(UnmanagedType.I8)]
    public Int64 UniCCd;            // 企業コード
    [MarshalAs(UnmanagedType.BStr)]
    public string JigyoshoName;     // 事業所名
  }

  /// <summary>
  /// Jsonファイルパス 構造体
  /// </summary>
  [ComVisible(true)]
  public struct JsonPathStruct
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string FileData;             // Jsonファイル名(フルパス)
    /// <summary>
    /// Holds an empty string when no PDF is attached, so callers must check for empty rather than
    /// for null.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public string PDFFilePath;          // 添付したいPDFファイル名(フルパス)(ファイル添付が無い時は空文字)
  }

  /// <summary>
  /// 販売データ 構造体(出力側)
  /// </summary>
  [ComVisible(true)]
  public struct HanbaiDataInfoStruct
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string UpdateDate;            // 日付(yyyy/mm/dd)
    [MarshalAs(UnmanagedType.BStr)]
    public string RegistratedNumber;     // 適格請求書発行事業者登録番号
    [MarshalAs(UnmanagedType.BStr)]
    public string TorihikisakiName;      // 宛先名
    [MarshalAs(UnmanagedType.BStr)]
    public string AnkenNo;               // 案件番号
    [MarshalAs(UnmanagedType.BStr)]
    public string Subject;               // 件名
    [MarshalAs(UnmanagedType.BStr)]
    public string Memo;                  // 備考
    /// <summary>
    /// Holds the date packed as an integer in yyyymmdd form, not as a string. Year 2000, month 1,
    /// day 2 is stored as 20000102.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int TorihikiDate;             // 取引日(yyyymmdd)
    [MarshalAs(UnmanagedType.I8)]
    public Int64 TorihikiAmt;            // 取引金額(税込)
    [MarshalAs(UnmanagedType.I8)]
    public Int64 TorihikiAmtSub;         // 取引金額(税抜)
    [MarshalAs(UnmanagedType.I8)]
    public Int64 GensenZeigaku;          // 源泉税額
    [MarshalAs(UnmanagedType.I8)]
    public Int64 Shohizei08;             // 消費税額 8%
    [MarshalAs(UnmanagedType.I8)]
    public Int64 Shohizei10;             // 消費税額 10%
    /// <summary>
    /// The byte flags are marshalled as one-byte I1 values. Values above 127 would appear negative
    /// to a signed COM reader.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    public byte RoundType;               // 端数処理タイプ
    [MarshalAs(UnmanagedType.I1)]
    public byte FlgHakko;                // 発行済みフラグ
    [MarshalAs(UnmanagedType.I1)]
    public byte FlgEtrading;             // 電子取引フラグ
    [MarshalAs(UnmanagedType.BStr)]
    public string Kubun;                 // 書類区分
    [MarshalAs(UnmanagedType.I8)]
    public Int64 TaxAtmSub1;             // 消費税額等の計算条件 消費税額8%
    [MarshalAs(UnmanagedType.I8)]
    public Int64 TaxAtmSub2;             // 消費税額等の計算条件 消費税額10%
    [MarshalAs(UnmanagedType.I8)]
    public Int64 SubTotalAtm08;          // 消費税額等の計算条件 8%内 小計税抜金額
    [MarshalAs(UnmanagedType.I8)]
    public Int64 SubTotalAtm10;          // 消費税額等の計算条件 10%内 小計税抜金額
    [MarshalAs(UnmanagedType.I4)]
    public int FileCount;                // 書類件数
    /// <summary>
    /// Each nested array crosses as a SAFEARRAY of VT_RECORD, so every element must itself be a
    /// ComVisible struct such as FileStrStruct.
    /// </summary>
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)]
    public FileStrStruct[] FileInfoList;    // BOXファイル情報のリスト
    [MarshalAs(UnmanagedType.I1)]
    public byte TaxStatus;               // 税更新状態
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)]
    public VoucherInfoStruct[] VoucherInfoList;    // 明細情報のリスト
    [MarshalAs(UnmanagedType.BStr)]
    public string HabaiUuid;             // 官公庁ボックス販売データ一意キー
    [MarshalAs(UnmanagedType.I1)]
    public byte FlgDel;                  // 削除フラグ
    [MarshalAs(UnmanagedType.BStr)]
    public string DelDate;               // 削除日時
    [MarshalAs(UnmanagedType.BStr)]
    public string DelMen;                // 削除者
    [MarshalAs(UnmanagedType.BStr)]
    public string DelReason;             // 削除理由
  }

  /// <summary>
  /// 添付ファイル情報 構造体
  /// </summary>
  [ComVisible(true)]
  public struct FileStrStruct
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string FileName;             // ファイル名
    /// <summary>
    /// Carries the file's bytes as Base64 text rather than as a byte array, so the receiver must
    /// decode it before use.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public string FileData;             // ファイルデータ(byte[]をbase64でエンコード)
  }


  /// <summary>
  /// 明細情報 構造体
  /// </summary>
  [ComVisible(true)]
  public struct VoucherInfoStruct
  {
    [MarshalAs(UnmanagedType.I2)]
    public Int16 DetailLine;             // 明細NO
    [MarshalAs(UnmanagedType.I1)]
    public byte DetailKubun;             // 明細区分
    [MarshalAs(UnmanagedType.BStr)]
    public string DetailContent;         // 摘要
    /// <summary>
    /// Currency maps this decimal to the COM CURRENCY type, a 64-bit integer scaled by 10000. That
    /// allows only four decimal places and about ±922 trillion, and larger values fail to marshal.
    /// </summary>
    [MarshalAs(UnmanagedType.Currency)]
    public decimal ItemCount;            // 数量
    [MarshalAs(UnmanagedType.BStr)]
    public string ItemUnit;              // 単位
    [MarshalAs(UnmanagedType.Currency)]
    public decimal ItemUnitPrice;        // 単価
    /// <summary>
    /// Holds the rate as text, for example "10" for 10%. TaxRate below carries a numeric rate as a
    /// byte.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public string ItemTaxInfo;           // 税情報(10%なら10)
    [MarshalAs(UnmanagedType.I1)]
    public byte TaxRate;                 // 消費税率
    [MarshalAs(UnmanagedType.I8)]
    public Int64 ItemPrice;              // 金額
  }

}
