/*
 * Holds one voucher detail line of a sales record: line number, description, tax category,
 * quantity, unit, unit price, tax info, tax rate and amount, serialized under the DataMember names
 * shown. Instances live in HanbaiFileInfo.VoucherInfoList.
 */
using System.Runtime.Serialization;

namespace Evnevo.SalLinkWebApi.BOXClient.Web.Param
{
    /// <summary>
    /// Quantity and unit price are decimal to allow fractions, while ItemPrice is a whole long.
    /// Nothing here checks that ItemPrice equals ItemCount times ItemUnitPrice; each value is
    /// stored as given.
    /// </summary>
    [DataContract]
    public class VoucherInfo
    {

        //伝票明細データフォーマット
        //使用キー
        //・JSON名
        //・データ長　摘要欄の文字数（単位：byte）。Shift-JIS換算。
        //・データ型
        //・データ例

        //明細行,一行目と二行目が主行（１伝票無しでも可能）
        [DataMember(Name = "DetailLine")]
        public short DetailLine { get; set; }

        //摘要
        [DataMember(Name = "DetailContent")]
        public string DetailContent { get; set; }

        //課税区分
        [DataMember(Name = "DetailKubun")]
        public byte DetailKubun { get; set; }

        //数量
        [DataMember(Name = "ItemCount")]
        public decimal ItemCount { get; set; }

        //単位
        [DataMember(Name = "ItemUnit")]
        public string ItemUnit { get; set; }

        //単価
        [DataMember(Name = "ItemUnitPrice")]
        public decimal ItemUnitPrice { get; set; }

        //消費税区分
        [DataMember(Name = "ItemTaxInfo")]
        public string ItemTaxInfo { get; set; }

        //税率　1:8％、2:10％
        [DataMember(Name = "TaxRate")]
        public byte TaxRate { get; set; }

        //金額
        [DataMember(Name = "ItemPrice")]
        public long ItemPrice { get; set; }

    }


}
