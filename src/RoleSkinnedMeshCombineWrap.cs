/*
 * Exposes RoleSkinnedMeshCombine to Lua: ClearParts and CombineParts as methods,
 * SkinnedAvatarRenderer and HeadAnimator as read-only fields, plus equality and string conversion.
 * Method callbacks check the argument count and read the instance from slot 1, while field getters
 * read slot 1 with ToObject and a cast. Each returns the number of values pushed, and exceptions
 * become Lua errors through toluaL_exception.
 */
using System;
using LuaInterface;

public class RoleSkinnedMeshCombineWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(RoleSkinnedMeshCombine), typeof(UnityEngine.MonoBehaviour), null);
        L.RegFunction("ClearParts", ClearParts);
        L.RegFunction("CombineParts", CombineParts);
        L.RegFunction("__eq", op_Equality);
        L.RegFunction("__tostring", ToLua.op_ToString);
        // Null setters make both fields read-only from Lua, matching their private C# setters.
        L.RegVar("SkinnedAvatarRenderer", get_SkinnedAvatarRenderer, null);
        L.RegVar("HeadAnimator", get_HeadAnimator, null);
        L.EndClass();
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int ClearParts(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            RoleSkinnedMeshCombine obj = (RoleSkinnedMeshCombine)ToLua.CheckObject<RoleSkinnedMeshCombine>(L, 1);
            obj.ClearParts();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int CombineParts(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 3);
            RoleSkinnedMeshCombine obj = (RoleSkinnedMeshCombine)ToLua.CheckObject<RoleSkinnedMeshCombine>(L, 1);
            // Reads a Lua array of Transforms and a boolean that becomes isShareAnimator.
            UnityEngine.Transform[] arg0 = ToLua.CheckObjectArray<UnityEngine.Transform>(L, 2);
            bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
            obj.CombineParts(arg0, arg1);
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
            // Unity's Object equality applies, so a destroyed object compares equal to nil.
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
    static int get_SkinnedAvatarRenderer(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            RoleSkinnedMeshCombine obj = (RoleSkinnedMeshCombine)o;
            // Null until CombineParts has run and found a renderer.
            UnityEngine.SkinnedMeshRenderer ret = obj.SkinnedAvatarRenderer;
            ToLua.Push(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index SkinnedAvatarRenderer on a nil value");
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_HeadAnimator(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            RoleSkinnedMeshCombine obj = (RoleSkinnedMeshCombine)o;
            // Set only by CombineParts with isShareAnimator true, and null before that.
            UnityEngine.Animator ret = obj.HeadAnimator;
            ToLua.Push(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index HeadAnimator on a nil value");
        }
    }
}
