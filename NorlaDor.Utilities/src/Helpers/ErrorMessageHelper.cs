/*
 * Holds public static delegates that build validation messages from a property name, plus a
 * comparison target or a length range. Because the fields are not readonly, reassigning one
 * changes the message for every caller.
 */
using System;
using System.Diagnostics.Contracts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace NorlaDor.Utilities.Helpers
{
    public class ErrorMessageHelper
    {

        public static Func<string, string, string> ErrorNotEqualMessage = (property, target) =>
         $"[{property}] 값은 비교대상 [{target}] 값과 다릅니다.";

        public static Func<string, string> ErrorNotNullMessage = property =>
         $"[{property}] 값은 Null값이 될 수 없습니다.";


        /// <summary>
        /// Example: ("Name", 1, 10) puts [Name] and "1 ~ 10" into the message.
        /// </summary>
        public static Func<string, int, int, string> ErrorStringNotInRangeMessage = (property, minLength, maxLength) =>
         $"[{property}] 값은 {minLength} ~ {maxLength} 길이 사이여야 합니다.";


    }
}
