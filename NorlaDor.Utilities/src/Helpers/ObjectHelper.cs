using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using NorlaDor.Utilities.Converter;
using NorlaDor.Utilities.Base;
using System.ComponentModel;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorlaDor.Utilities.Helpers
{
    public static class ObjectHelper
    {
        /// <summary>
        /// this 객체를 검사하여 null이 true를 반환하면 지정한 메시지와 지정자를 가진 예외 처리를 발생 시킵니다.
        /// </summary>
        /// <param name="name">예외를 통해 발생할 예외의 지정자 값 입력</param>
        /// <param name="message">예외 처리를 통해 발생할 예외의 메시지 내용 입력</param>
        public static void ExceptionIfNullOrEmpty(this object src, string name, string message = "NULL이 될 수 없습니다.")
        {
            // Only null is rejected; an empty string or collection passes.
            if (src is null)
                    throw new ArgumentNullException(name, message);
        }

        /// <summary>
        /// this 객체가 null 값일 경우 defaultValue 값을 반환합니다.
        /// </summary>
        /// <typeparam name="T">null가능 개체</typeparam>
        /// <param name="src">검사 대상 this 객체</param>
        /// <param name="defaultValue">검사 객체가 null 값일 경우 반환할 기본값</param>
        public static T IfNull<T>(this T src, T defaultValue)
            => src ?? defaultValue;

        /// <summary>
        /// ReferenceEquals boxes value types, so a struct is never null, while a Nullable&lt;T&gt;
        /// without a value boxes to null and counts as null.
        /// </summary>
        public static bool IsNull<T>(this T src)
            => ReferenceEquals(src, null);

        public static bool IsNotNull<T>(this T src)
            => !src.IsNull();

        /// <summary>
        /// src 가 values 에 포함 되는 값중 하나일 경우에 true를 반환 한다.
        /// </summary>
        /// <typeparam name="T">반복 가능한 값</typeparam>
        /// <param name="src">검사 대상 값</param>
        /// <param name="values">src 의 포함여부를 검사할 대상 값</param>
        public static bool EqualsAny<T>(this T src, params T[] values)
            => Array.IndexOf(values, src) != -1;

        /// <summary>
        /// src 형식을 T 형식으로 변환 후 변환 된 형식값을 반환 한다.
        /// </summary>
        /// <typeparam name="T">변환 할 형식</typeparam>
        /// <param name="src">변환 대상 값</param>
        public static T ConvertTo<T>(this object src)
            => ConvertTo(src, default(T));

        /// <summary>
        /// src 형식을 T 형식으로 변환 후 변환 된 형식값을 반환 한다.
        /// </summary>
        /// <remarks>
        /// 만약 변환시 오류가 발생할 경우 default 값을 반환한다.
        /// </remarks>
        /// <typeparam name="T">변환 할 형식</typeparam>
        /// <param name="src">변환 대상 값</param>
        /// <param name="defaultValue">Null Object'를 변경 할 경우, 반환할 형식의 기본 값</param>
        /// <returns>변환시 오류가 발생할 경우 default 값</returns>
        public static T ConvertTo<T>(this object src, T defaultValue)
        {
            // A null src returns defaultValue without trying any conversion.
            if (src != null)
            {
                var convertType = typeof(T);

                // Only an exact type match is cast directly; a subtype of T goes through the
                // converters below.
                if (src.GetType() == convertType)
                {
                    return (T)src;
                }

                // The source's converter is tried first, then T's converter; if neither accepts
                // the pair, defaultValue is returned. Exceptions thrown by a converter propagate
                // to the caller. ConvertFrom uses the current culture, not
                // UtilityBase.DefaultCulture. For example, "12" to int goes through Int32Converter
                // and gives 12.
                var converter = TypeDescriptor.GetConverter(src);

                if (converter != null && converter.CanConvertTo(convertType))
                    return (T)converter.ConvertTo(src, convertType);

                converter = TypeDescriptor.GetConverter(convertType);

                if (converter != null && converter.CanConvertFrom(src.GetType()))
                {
                    return (T)converter.ConvertFrom(src);
                }
            }

            return defaultValue;
        }

        /// <summary>
        /// src 형식을 T 형식으로 변환 후 변환 된 형식값을 반환 한다.
        /// </summary>
        /// <remarks>
        /// 만약 변환시 오류가 발생할 경우 default 값을 반환한다.
        /// </remarks>
        /// <typeparam name="T">변환 할 형식</typeparam>
        /// <param name="src">변환 대상 값</param>
        /// <param name="defaultValue">Null Object'를 변경 할 경우, 반환할 형식의 기본 값</param>
        /// <returns>변환시 오류가 발생할 경우 default 값</returns>
        public static T ConvertTo<T>(this object src, T defaultValue, bool ignoreException)
        {
            T result;

            if (ignoreException)
            {
                try
                {
                    // The inner call falls back to defaultValue too when src is null or cannot be
                    // converted.
                    result = src.ConvertTo<T>(defaultValue);
                }
                catch
                {
                    result = defaultValue;
                }
            }
            else
            {
                result = src.ConvertTo<T>(defaultValue);
            }

            return result;
        }

        /// <summary>
        /// When the receiver is statically typed as T, x.ConvertTo&lt;T&gt;() binds here and
        /// returns an IConverter&lt;T&gt;, not a T.
        /// </summary>
        public static IConverter<T> ConvertTo<T>(this T src)
            => new Converter<T>(src);

        /// <summary>
        /// this 객체를 Xml 문자열로 변환하여 반환 한다.
        /// </summary>
        public static string ToXml(this object src)
            => src.ToXml(UtilityBase.DefaultEncoding);

        /// <summary>
        /// this 객체를 Xml 문자열로 변환하여 반환 한다.
        /// </summary>
        public static string ToXml(this object src, Encoding encoding)
        {
            if (ObjectHelper.IsNull(src))
                throw new NullReferenceException("변경할 값은 NULL 이 될 수 없습니다.");

            if (encoding.IsNull())
                throw new ArgumentNullException("직렬화를 위한 인코딩 타입을 지정해야 합니다.");

            using (MemoryStream memory = new MemoryStream())
            {
                // The serializer is built for the runtime type, so a derived object is written
                // with its own members.
                XmlSerializer serializer = new XmlSerializer(src.GetType());
                StreamWriter writer = new StreamWriter(memory, encoding);

                serializer.Serialize(writer, src);
                writer.Flush();
                memory.Position = 0;

                return new StreamReader(memory, encoding).ReadToEnd();
            }
        }

        /// <summary>
        /// For any receiver not typed as object, x.ToXml() binds here instead of to the encoding
        /// overload. StringWriter makes the declaration say utf-16.
        /// </summary>
        public static string ToXml<T>(this T @this)
        {
            // IsNull is false for structs, so value types always get serialized.
            if (@this.IsNull()) throw new NullReferenceException();

            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, @this);
                return writer.ToString();
            }
        }

        public static bool IsBetween<T>(this T src, T min, T max) where T : IComparable<T>
            => src.IsBetween(min, max, Comparer<T>.Default);

        /// <summary>
        /// Both ends are inclusive, and min and max may come in either order, so 5.IsBetween(10, 1)
        /// is true.
        /// </summary>
        public static bool IsBetween<T>(this T src, T min, T max, IComparer<T> comparer) where T : IComparable<T>
        {
            // A null comparer falls back to Comparer<T>.Default.
            comparer = comparer.IfNull(Comparer<T>.Default);

            var comparisonResult = comparer.Compare(min, max);

            if (comparisonResult < 0)
                return comparer.Compare(src, min) >= 0 && comparer.Compare(src, max) <= 0;

            return comparer.Compare(src, max) >= 0 && comparer.Compare(src, min) <= 0;
        }

        /// <summary>
        /// Null properties are left out of the output, and a null src serializes as "null".
        /// </summary>
        public static string ToJson<T>(this T src, bool indent = false)
            => JsonConvert.SerializeObject(src, indent ? Formatting.Indented : Formatting.None, new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore
            });

        public static bool HasValueAndEquals<T>(this T? src, T target) where T : struct
        {
            if (!src.HasValue)
                return false;

            return src.Value.Equals(target);
        }

        /// <summary>
        /// target is boxed for Equals, so a null target always gives false, as does a null src.
        /// </summary>
        public static bool HasValueAndEquals<T>(this T? src, T? target) where T : struct
        {
            if (!src.HasValue)
                return false;

            return src.Value.Equals(target);
        }

        /// <summary>
        /// Returns the same src for chaining. For a value type, action receives a copy, so its
        /// changes are not in the result.
        /// </summary>
        public static T Chain<T>(this T src, Action<T> action)
        {
            action(src);
            return src;
        }

        public static bool IsNullOrDBNull(this object src)
        {
            // DBNull is detected by exact type, which covers DBNull.Value.
            if (Equals(src, null) || src.GetType() == typeof(DBNull))
            {
                return true;
            }
            return false;
        }

        public static void WriteLine(this object src)
        {
            Console.WriteLine(src);
        }
    }
}
