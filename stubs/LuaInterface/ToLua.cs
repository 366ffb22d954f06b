// Lua-layer stand-in: tolua's LuaDLL and ToLua calls that the game's wraps make, on the KeraLua package.
// Objects travel as userdata of their class; Vector2, Vector3 and Ray as tables, as tolua's Lua side has them.
using System;
using KeraLua;
using UnityEngine;

namespace LuaInterface
{
    public static class LuaDLL
    {
        // The error that a wrap reported in its catch block, handed to Lua once the wrap has returned.
        private static string pendingError;

        internal static string TakeError()
        {
            string error = pendingError;
            pendingError = null;
            return error;
        }

        public static int lua_gettop(IntPtr L) => Lua.FromIntPtr(L).GetTop();
        public static void lua_pushboolean(IntPtr L, bool value) => Lua.FromIntPtr(L).PushBoolean(value);
        public static void lua_pushnumber(IntPtr L, double number) => Lua.FromIntPtr(L).PushNumber(number);

        public static double luaL_checknumber(IntPtr L, int stackPos)
        {
            var lua = Lua.FromIntPtr(L);
            if (!lua.IsNumber(stackPos))
                throw ToLua.ArgError(lua, stackPos, "number");
            return lua.ToNumber(stackPos);
        }

        public static bool luaL_checkboolean(IntPtr L, int stackPos)
        {
            var lua = Lua.FromIntPtr(L);
            if (!lua.IsBoolean(stackPos))
                throw ToLua.ArgError(lua, stackPos, "boolean");
            return lua.ToBoolean(stackPos);
        }

        public static int luaL_throw(IntPtr L, string message) => throw new LuaException(message);

        /// <summary>
        /// Here the message is stored and 0 is returned, and the stub's LuaState raises the error
        /// after the wrap returns. tolua's own version raises the Lua error inside this call.
        /// </summary>
        public static int toluaL_exception(IntPtr L, Exception e, object o = null, string msg = null)
        {
            pendingError = o == null && msg != null ? msg : e.Message;
            return 0;
        }
    }

    public static class ToLua
    {
        internal static LuaException ArgError(Lua lua, int stackPos, string expected) =>
            new LuaException($"bad argument #{stackPos} ({expected} expected, got {lua.TypeName(stackPos)})");

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int top = Lua.FromIntPtr(L).GetTop();
            if (top != count)
                throw new LuaException($"no overload for method takes '{top}' arguments");
        }

        public static object ToObject(IntPtr L, int stackPos) =>
            LuaState.Get(L).ToObject(Lua.FromIntPtr(L), stackPos);

        public static object CheckObject(IntPtr L, int stackPos, Type type)
        {
            var lua = Lua.FromIntPtr(L);
            object o = ToObject(L, stackPos);
            if (o == null ? !lua.IsNil(stackPos) : !type.IsInstanceOfType(o))
                throw ArgError(lua, stackPos, type.Name);
            return o;
        }

        public static object CheckObject<T>(IntPtr L, int stackPos) => CheckObject(L, stackPos, typeof(T));

        public static string CheckString(IntPtr L, int stackPos)
        {
            var lua = Lua.FromIntPtr(L);
            if (lua.IsNil(stackPos))
                return null;
            if (!lua.IsStringOrNumber(stackPos))
                throw ArgError(lua, stackPos, "string");
            return lua.ToString(stackPos);
        }

        public static T[] CheckObjectArray<T>(IntPtr L, int stackPos) =>
            CheckArray(L, stackPos, i => (T)CheckObject(L, i, typeof(T)));

        public static T[] CheckStructArray<T>(IntPtr L, int stackPos) where T : struct =>
            CheckArray(L, stackPos, i => (T)(typeof(T) == typeof(Vector3) ? ToVector3(L, i) : (object)ToVector2(L, i)));

        // A Lua function becomes the delegate (Action<string>, the one kind the wraps take); a delegate handed
        // out before comes back as it was.
        public static T CheckDelegate<T>(IntPtr L, int stackPos) where T : Delegate
        {
            var lua = Lua.FromIntPtr(L);
            if (lua.IsNil(stackPos))
                return null;
            if (lua.IsFunction(stackPos))
                return (T)(Delegate)LuaState.Get(L).ToAction(lua, stackPos);
            return (T)CheckObject(L, stackPos, typeof(T));
        }

        public static void PushObject(IntPtr L, object o) => LuaState.Get(L).PushObject(o);

        public static void Push(IntPtr L, object o)
        {
            var lua = Lua.FromIntPtr(L);
            switch (o)
            {
                case null: lua.PushNil(); break;
                case string s: lua.PushString(s); break;
                case bool b: lua.PushBoolean(b); break;
                case int or float or double: lua.PushNumber(Convert.ToDouble(o)); break;
                // Vectors go out as plain tables with no metatable in this stub, so Lua code
                // cannot call vector methods on them. tolua gives them its Vector2 and Vector3
                // metatables.
                case Vector2 v: PushTable(lua, ("x", v.x), ("y", v.y)); break;
                case Vector3 v: PushTable(lua, ("x", v.x), ("y", v.y), ("z", v.z)); break;
                case Ray ray:
                    lua.CreateTable(0, 2);
                    Push(L, ray.origin);
                    lua.SetField(-2, "origin");
                    Push(L, ray.direction);
                    lua.SetField(-2, "direction");
                    break;
                default: PushObject(L, o); break;
            }
        }

        public static Vector2 ToVector2(IntPtr L, int stackPos)
        {
            Vector3 v = ToVector3(L, stackPos);
            return new Vector2(v.x, v.y);
        }

        public static Vector3 ToVector3(IntPtr L, int stackPos)
        {
            var lua = Lua.FromIntPtr(L);
            stackPos = lua.AbsIndex(stackPos);
            if (!lua.IsTable(stackPos))
                throw ArgError(lua, stackPos, "Vector3");
            return new Vector3(Field(lua, stackPos, "x"), Field(lua, stackPos, "y"), Field(lua, stackPos, "z"));
        }

        public static Ray ToRay(IntPtr L, int stackPos)
        {
            var lua = Lua.FromIntPtr(L);
            stackPos = lua.AbsIndex(stackPos);
            if (!lua.IsTable(stackPos))
                throw ArgError(lua, stackPos, "Ray");
            lua.GetField(stackPos, "origin");
            lua.GetField(stackPos, "direction");
            var ray = new Ray(ToVector3(L, -2), ToVector3(L, -1));
            lua.Pop(2);
            return ray;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int op_ToString(IntPtr L)
        {
            Lua.FromIntPtr(L).PushString(ToObject(L, 1)?.ToString() ?? "null");
            return 1;
        }

        private static T[] CheckArray<T>(IntPtr L, int stackPos, Func<int, T> element)
        {
            var lua = Lua.FromIntPtr(L);
            if (lua.IsNil(stackPos))
                return null;
            if (!lua.IsTable(stackPos))
                throw ArgError(lua, stackPos, typeof(T).Name + "[]");
            var array = new T[lua.RawLen(stackPos)];
            for (int i = 0; i < array.Length; i++)
            {
                lua.RawGetInteger(stackPos, i + 1);
                array[i] = element(lua.GetTop());
                lua.Pop(1);
            }
            return array;
        }

        private static float Field(Lua lua, int table, string name)
        {
            lua.GetField(table, name);
            float f = (float)lua.ToNumber(-1);
            lua.Pop(1);
            return f;
        }

        private static void PushTable(Lua lua, params (string name, float value)[] fields)
        {
            lua.CreateTable(0, fields.Length);
            foreach (var (name, value) in fields)
            {
                lua.PushNumber(value);
                lua.SetField(-2, name);
            }
        }
    }
}
