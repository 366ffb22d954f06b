/*
 * Exposes PetTexturePacker to Lua: New constructs an instance, and PackTextures forwards five
 * stack arguments to the static packer. Each callback returns the number of values it pushed, and
 * exceptions become Lua errors through toluaL_exception.
 */
using System;
using LuaInterface;

public class PetTexturePackerWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(PetTexturePacker), typeof(object), null);
        L.RegFunction("PackTextures", PackTextures);
        L.RegFunction("New", _CreatePetTexturePacker);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.EndClass();
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int _CreatePetTexturePacker(IntPtr L)
    {
        try
        {
            int count = LuaDLL.lua_gettop(L);

            // Only a call with no arguments constructs an instance; any argument raises an error.
            if (count == 0)
            {
                PetTexturePacker obj = new PetTexturePacker();
                ToLua.PushObject(L, obj);
                return 1;
            }
            else
            {
                return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: PetTexturePacker.New");
            }
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int PackTextures(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 5);
            UnityEngine.Texture2D arg0 = (UnityEngine.Texture2D)ToLua.CheckObject(L, 1, typeof(UnityEngine.Texture2D));
            UnityEngine.Texture2D[] arg1 = ToLua.CheckObjectArray<UnityEngine.Texture2D>(L, 2);
            UnityEngine.Vector2[] arg2 = ToLua.CheckStructArray<UnityEngine.Vector2>(L, 3);
            // Lua numbers arrive as doubles and are truncated to int.
            int arg3 = (int)LuaDLL.luaL_checknumber(L, 4);
            int arg4 = (int)LuaDLL.luaL_checknumber(L, 5);
            bool o = PetTexturePacker.PackTextures(ref arg0, arg1, arg2, arg3, arg4);
            LuaDLL.lua_pushboolean(L, o);
            // Lua has no ref parameters, so the atlas, which may have been replaced, comes back as
            // a second return value after the success flag.
            ToLua.Push(L, arg0);
            return 2;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
