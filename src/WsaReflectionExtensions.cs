/*
 * Extension methods that give Type and MethodInfo these reflection call shapes as plain forwards.
 * CreateDelegate wraps Delegate.CreateDelegate, GetTypeInfo and AsType return the same Type, and
 * GetDelegateName reads the method name.
 */
using System;
using System.Reflection;

public static class WsaReflectionExtensions
{
    /// <summary cref="MethodInfo.CreateDelegate(Type, object)"/>
    public static Delegate CreateDelegate(this MethodInfo methodInfo, Type delegateType, object instance)
    {
        return Delegate.CreateDelegate(delegateType, instance, methodInfo);
    }

    /// <summary cref="Type.GetTypeInfo"/>
    public static Type GetTypeInfo(this Type type)
    {
        return type;
    }

    /// <summary cref="Type.AsType"/>
    public static Type AsType(this Type type)
    {
        return type;
    }

    public static string GetDelegateName(this Delegate delegateInstance)
    {
        return delegateInstance.Method.Name;
    }
}
