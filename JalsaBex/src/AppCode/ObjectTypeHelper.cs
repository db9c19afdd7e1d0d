/*
 * Reflectively reads a Java object's Instance property as T; null if absent or of another type.
 */
using System;

namespace JalsaBex.AppCode
{
    public static class ObjectTypeHelper
    {
        public static T Cast<T>(this Java.Lang.Object obj) where T : class
        {
            var propertyInfo = obj.GetType().GetProperty("Instance");
            return propertyInfo == null ? null : propertyInfo.GetValue(obj, null) as T;
        }
    }
}
