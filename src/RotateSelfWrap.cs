/*
 * Exposes RotateSelf to Lua: ResetEuler as a method, speed and pause as readable and writable
 * fields, plus equality and string conversion. ResetEuler requires exactly one argument, the
 * instance. Field accessors read the instance from slot 1 with ToObject and a cast, so a nil or
 * wrong object becomes an exception reported with a nil-index message. Each callback returns the
 * number of values it pushed.
 */
using System;
using LuaInterface;

public class RotateSelfWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(RotateSelf), typeof(UnityEngine.MonoBehaviour), null);
        L.RegFunction("ResetEuler", ResetEuler);
        L.RegFunction("__eq", op_Equality);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.RegVar("speed", get_speed, set_speed);
        L.RegVar("pause", get_pause, set_pause);
        L.EndClass();
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int ResetEuler(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            RotateSelf obj = (RotateSelf)ToLua.CheckObject<RotateSelf>(L, 1);
            obj.ResetEuler();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int op_Equality(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 1);
            UnityEngine.Object arg1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
            // Unity's Object equality applies, so a destroyed component compares equal to nil.
            bool o = arg0 == arg1;
            LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_speed(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            RotateSelf obj = (RotateSelf)o;
            float ret = obj.speed;
            // The float widens to a Lua number.
            LuaDLL.lua_pushnumber(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index speed on a nil value");
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_pause(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            RotateSelf obj = (RotateSelf)o;
            bool ret = obj.pause;
            LuaDLL.lua_pushboolean(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index pause on a nil value");
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_speed(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            RotateSelf obj = (RotateSelf)o;
            // luaL_checknumber raises a Lua error for a non-number, and the double is narrowed to
            // float.
            float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
            obj.speed = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index speed on a nil value");
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_pause(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            RotateSelf obj = (RotateSelf)o;
            // A non-boolean value in slot 2 raises a Lua error, so nil cannot clear pause.
            bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
            obj.pause = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index pause on a nil value");
        }
    }
}
