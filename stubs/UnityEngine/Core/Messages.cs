// Stand-in for the Unity engine's message dispatch (UnityEngine): calls methods by name on MonoBehaviours; see README.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> cache = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();

        // Methods with that name and at most one parameter, most derived class first.
        internal static List<MethodInfo> Find(Type type, string name)
        {
            Dictionary<string, List<MethodInfo>> byName;
            if (!cache.TryGetValue(type, out byName)) cache[type] = byName = new Dictionary<string, List<MethodInfo>>();
            List<MethodInfo> list;
            if (byName.TryGetValue(name, out list)) return list;
            list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
                        && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            byName[name] = list;
            return list;
        }

        static MethodInfo Pick(List<MethodInfo> list, object arg, bool hasArg)
        {
            MethodInfo fallback = null;
            foreach (MethodInfo m in list)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (hasArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
                if (!hasArg && ps.Length == 0) return m;
                if (fallback == null) fallback = m;
            }
            return fallback;
        }

        // Calls name on target; returns the method's result (null when missing). Exceptions are printed.
        internal static object Call(MonoBehaviour target, string name, object arg, bool hasArg)
        {
            bool found;
            return Call(target, name, arg, hasArg, out found);
        }

        internal static object Call(MonoBehaviour target, string name, object arg, bool hasArg, out bool found)
        {
            MethodInfo m = Pick(Find(target.GetType(), name), arg, hasArg);
            found = m != null;
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[0];
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                object v = hasArg ? arg : null;
                if (v != null && !pt.IsInstanceOfType(v))
                {
                    try { v = Convert.ChangeType(v, pt); } catch (Exception) { v = null; }
                }
                if (v == null && pt.IsValueType) v = Activator.CreateInstance(pt);
                args = new object[] { v };
            }
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Engine.LogException(e.InnerException ?? e); }
            catch (Exception e) { Engine.LogException(e); }
            return null;
        }

        // SendMessage: every MonoBehaviour on a live go that has the method (enabled or not). True if any had it.
        internal static bool Send(GameObject go, string name, object arg)
        {
            if (!Engine.IsLive(go)) return false;
            bool any = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                bool found;
                Call(mb, name, arg, arg != null, out found);
                any |= found;
            }
            // Nothing is logged when no component has the method; the caller only gets false.
            // Unity's SendMessage, with its default RequireReceiver option, logs an error in that
            // case.
            return any;
        }
    }

    // Fast calls of the parameterless lifecycle methods (Awake, Start, Update, ...), compiled once per class.
    internal static class Hooks
    {
        static readonly Dictionary<Type, Dictionary<string, Func<object, object>>> cache = new Dictionary<Type, Dictionary<string, Func<object, object>>>();

        internal static object Call(MonoBehaviour mb, string name)
        {
            Func<object, object> f = Get(mb.GetType(), name);
            if (f == null) return null;
            try { return f(mb); }
            catch (Exception e) { Engine.LogException(e); }
            return null;
        }

        static Func<object, object> Get(Type type, string name)
        {
            Dictionary<string, Func<object, object>> byName;
            if (!cache.TryGetValue(type, out byName)) cache[type] = byName = new Dictionary<string, Func<object, object>>();
            Func<object, object> f;
            if (byName.TryGetValue(name, out f)) return f;
            MethodInfo m = Messages.Find(type, name).Find(x => x.GetParameters().Length == 0);
            if (m != null)
            {
                ParameterExpression p = Expression.Parameter(typeof(object), "o");
                Expression call = Expression.Call(Expression.Convert(p, m.DeclaringType), m);
                Expression body = m.ReturnType == typeof(void)
                    ? (Expression)Expression.Block(call, Expression.Constant(null))
                    : Expression.Convert(call, typeof(object));
                f = Expression.Lambda<Func<object, object>>(body, p).Compile();
            }
            byName[name] = f;
            return f;
        }
    }
}
