/*
 * Describes one sales record for upload: update time, counterparty, case number, subject, amounts,
 * tax breakdowns, attached files and voucher detail lines. JSON keys are fixed by the DataMember
 * names. A HanbaiFileInfo holds a list of FileStr entries, each pairing a file name with its data
 * as a string, and a list of VoucherInfo detail lines. Dates are held either as strings or as
 * yyyymmdd integers, and amounts as long.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evnevo.SalLinkWebApi.BOXClient.Web.Param
{
    /// <summary>
    /// Every property here carries an explicit DataMember name, including the deletion fields
    /// declared after the constructor, so the JSON keys stay fixed even if a property is renamed.
    /// HabaiUuid is spelled the same in the key and the property.
    /// </summary>
    [DataContract]
    public class HanbaiFileInfo
    {
        //販売明細情報

        //更新日時,YYYYMMDDHHNNSS
        [DataMember(Name = "UpdateDate")]
        public string UpdateDate { get; set; }

        //登録番号
        [DataMember(Name = "RegistratedNumber")]
        public string RegistratedNumber { get; set; }

        //取引先名称
        [DataMember(Name = "TorihikisakiName")]
        public string TorihikisakiName { get; set; }

        //案件番号
        [DataMember(Name = "AnkenNo")]
        public string AnkenNo { get; set; }

        //件名
        [DataMember(Name = "Subject")]
        public string Subject { get; set; }

        //摘要
        [DataMember(Name = "Memo")]
        public string Memo { get; set; }

        //取引日付,yyyymmdd 8桁
        [DataMember(Name = "TorihikiDate")]
        public int TorihikiDate { get; set; }

        //取引金額
        [DataMember(Name = "TorihikiAmt")]
        public long TorihikiAmt { get; set; }

        //取引金額・内枠
        [DataMember(Name = "TorihikiAmtSub")]
        public long TorihikiAmtSub { get; set; }

        //源泉税額
        [DataMember(Name = "GensenZeigaku")]
        public long GensenZeigaku { get; set; }

        //消費税８％
        [DataMember(Name = "Shohizei08")]
        public long Shohizei08 { get; set; }

        //消費税１０％
        [DataMember(Name = "Shohizei10")]
        public long Shohizei10 { get; set; }

        //丸め区分
        //1:端数なし（入力微調整）
        //2:1行端数処理
        //3:2行端数処理
        [DataMember(Name = "RoundType")]
        public byte RoundType { get; set; }

        //伝票フラグ
        [DataMember(Name = "FlgHakko")]
        public byte FlgHakko { get; set; }

        //電子取引フラグ
        [DataMember(Name = "FlgEtrading")]
        public byte FlgEtrading { get; set; }

        //信頼性区分
        [DataMember(Name = "Kubun")]
        public string Kubun { get; set; }

        //消費税額補助マスタ１
        [DataMember(Name = "TaxAtmSub1")]
        public long TaxAtmSub1 { get; set; }

        //消費税額補助マスタ２
        [DataMember(Name = "TaxAtmSub2")]
        public long TaxAtmSub2 { get; set; }

        //消費税課税対象額　外税　８％対象
        [DataMember(Name = "SubTotalAtm08")]
        public long SubTotalAtm08 { get; set; }

        //消費税課税対象額　外税　１０％対象
        [DataMember(Name = "SubTotalAtm10")]
        public long SubTotalAtm10 { get; set; }

        //データファイル数
        [DataMember(Name = "FileCount")]
        public int FileCount { get; set; }

        //ファイル情報リスト
        [DataMember(Name = "FileInfoList")]
        public List<FileStr> FileInfoList { get; set; }

        //消費税課税状態
        [DataMember(Name = "TaxStatus")]
        public byte TaxStatus { get; set; }

        //伝票情報リスト
        [DataMember(Name = "VoucherInfoList")]
        public List<VoucherInfo> VoucherInfoList { get; set; }

        //内部管理用フィールド

        public HanbaiFileInfo()
        {
            // Both lists start empty rather than null, so callers can Add to a fresh instance
            // straight away. Nothing here ties FileCount to the number of entries in FileInfoList;
            // the two are set independently.
            FileInfoList = new List<FileStr>();
            VoucherInfoList = new List<VoucherInfo>();
        }

        //販売UUID
        [DataMember(Name = "HabaiUuid")]
        public string HabaiUuid { get; set; }

        //削除フラグ
        [DataMember(Name = "FlgDel")]
        public byte FlgDel { get; set; }

        //削除年月日
        [DataMember(Name = "DelDate")]
        public string DelDate { get; set; }

        //削除者
        [DataMember(Name = "DelMen")]
        public string DelMen { get; set; }

        //削除理由
        [DataMember(Name = "DelReason")]
        public string DelReason { get; set; }

    }

    /// <summary>
    /// Pairs a file name with its content held as a string, so binary file content has to be
    /// encoded as text before it is placed in FileData.
    /// </summary>
    [DataContract]
    public class FileStr
    {
        /// <summary>
        /// The explicit name keeps the JSON key stable if the property is renamed.
        /// </summary>
        [DataMember(Name = "FileName")]
        public string FileName { get; set; }

        [DataMember(Name = "FileData")]
        public string FileData { get; set; }
    }


}
