/*
 * Exposes RaycasterFilerGuide to Lua with SetTargetObj, IsRaycastLocationValid, equality and
 * string conversion. Each callback checks the argument count, reads the instance from slot 1 and
 * the typed arguments after it, calls the method and returns the number of values pushed.
 * Exceptions become Lua errors through toluaL_exception.
 */
using System;
using LuaInterface;

public class RaycasterFilerGuideWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(RaycasterFilerGuide), typeof(UnityEngine.MonoBehaviour), null);
        L.RegFunction("SetTargetObj", SetTargetObj);
        L.RegFunction("IsRaycastLocationValid", IsRaycastLocationValid);
        L.RegFunction("__eq", op_Equality);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.EndClass();
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int SetTargetObj(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            RaycasterFilerGuide obj = (RaycasterFilerGuide)ToLua.CheckObject<RaycasterFilerGuide>(L, 1);
            // Slot 2 must hold a GameObject; SetTargetObj itself ignores null.
            UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
            obj.SetTargetObj(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int IsRaycastLocationValid(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 3);
            RaycasterFilerGuide obj = (RaycasterFilerGuide)ToLua.CheckObject<RaycasterFilerGuide>(L, 1);
            // Reads the screen point from slot 2 and the camera from slot 3; the boolean answer is
            // the single return value.
            UnityEngine.Vector2 arg0 = ToLua.ToVector2(L, 2);
            UnityEngine.Camera arg1 = (UnityEngine.Camera)ToLua.CheckObject(L, 3, typeof(UnityEngine.Camera));
            bool o = obj.IsRaycastLocationValid(arg0, arg1);
            LuaDLL.lua_pushboolean(L, o);
            return 1;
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
}
