namespace NorlaDor.Utilities.Helpers
{
    public static class StringHelper
    {
        /// <summary>
        /// src 가 prefix 로 시작하지 않으면 prefix 를 앞에 붙여 반환합니다. For ".", "txt" and ".txt"
        /// both give ".txt".
        /// </summary>
        public static string EnsureStartsWith(this string src, string prefix)
            => src.StartsWith(prefix) ? src : prefix + src;

        /// <summary>
        /// 두 문자열을 이어 반환합니다.
        /// </summary>
        public static string ConcatWith(this string src, string value)
            => string.Concat(src, value);
    }
}
