using System.Windows.Forms;
using System.Net.NetworkInformation;
using NorlaDor.Utilities.Attributes;
using System.ComponentModel;


namespace YSRCallPatient.Const
{
    #region 공용 열거형 상수
    /// <summary>
    /// PC 구분
    /// </summary>
    [Description("PC정보")]
    public enum EmProgKind
    {
        /// <summary>
        /// 접수실
        /// </summary>
        [DisplayEnumInfo("접수실")]
        pgkJubsu,
        /// <summary>
        /// 수납실
        /// </summary>
        [DisplayEnumInfo("수납실")]
        pgkSunab,
        /// <summary>
        /// 진료실
        /// </summary>
        [DisplayEnumInfo("진료실")]
        pgkJinryo,
        /// <summary>
        /// 처방조제실
        /// </summary>
        [DisplayEnumInfo("처방조제실")]
        pgkDrugMake,
        /// <summary>
        /// 임상병리실
        /// </summary>
        [DisplayEnumInfo("임상병리실")]
        pgkPath,
        /// <summary>
        /// 방사선실
        /// </summary>
        [DisplayEnumInfo("방사선실")]
        pgkRadi,
        /// <summary>
        /// 물리치료실
        /// </summary>
        [DisplayEnumInfo("물리치료실")]
        pgkPhysic
    }
    #endregion
}
