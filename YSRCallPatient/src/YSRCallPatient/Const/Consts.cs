namespace YSRCallPatient.Const
{
    #region 공용 상수
    /// <summary>
    /// ini 파일 [Config] 섹션의 키
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// YSR 데이터베이스 이름
        /// </summary>
        public const string OPT_YSR_DB_NAME = "YSRDBName";
        /// <summary>
        /// 음성안내 중 현재 프로그램 볼륨 (0.0 ~ 1.0)
        /// </summary>
        public const string OPT_CALL_VOLUME = "CallVolume";
        /// <summary>
        /// 음성안내 중 다른 프로그램 볼륨 (0.0 ~ 1.0)
        /// </summary>
        public const string OPT_OTHER_VOLUME = "OtherVolume";
        /// <summary>
        /// 알림음 파일 (WAV, 그 밖의 확장자는 MP3)
        /// </summary>
        public const string OPT_NOTI_WAVE = "NotiWave";
    }
    #endregion
}
