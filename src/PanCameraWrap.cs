/*
 * Exposes PanCamera to Lua through ToLua: Register declares the class with MonoBehaviour as its
 * base and binds each callback below by name. Method callbacks check the argument count, fetch the
 * instance from stack slot 1, call the C# member and return how many values they pushed. Field
 * accessors read slot 1 with ToObject and a cast, so a nil or wrong object raises an exception,
 * which toluaL_exception turns into a Lua error with a nil-index message.
 */
using System;
using LuaInterface;

public class PanCameraWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(PanCamera), typeof(UnityEngine.MonoBehaviour), null);
        L.RegFunction("FixedUpdate", FixedUpdate);
        L.RegFunction("SetCameraPosition", SetCameraPosition);
        // __eq compares as UnityEngine.Object, so Unity's equality rules apply, including a
        // destroyed object comparing equal to nil.
        L.RegFunction("__eq", op_Equality);
        L.RegFunction("__tostring", ToLua.op_ToString);
        // Only ray and canMove are reachable as fields; the private settings stay out of Lua.
        L.RegVar("ray", get_ray, set_ray);
        L.RegVar("canMove", get_canMove, set_canMove);
        L.EndClass();
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int FixedUpdate(IntPtr L)
    {
        try
        {
            // The one argument is the instance itself, as in a Lua obj:FixedUpdate() call.
            ToLua.CheckArgsCount(L, 1);
            PanCamera obj = (PanCamera)ToLua.CheckObject<PanCamera>(L, 1);
            obj.FixedUpdate();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int SetCameraPosition(IntPtr L)
    {
        try
        {
            // Takes two arguments: the instance and a Vector3 read from slot 2.
            ToLua.CheckArgsCount(L, 2);
            PanCamera obj = (PanCamera)ToLua.CheckObject<PanCamera>(L, 1);
            UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
            obj.SetCameraPosition(arg0);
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
            // One boolean result is pushed, hence the return value of 1.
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
    static int get_ray(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            PanCamera obj = (PanCamera)o;
            // Ray is a struct, so Lua receives a copy; changes to that copy reach the component
            // only through set_ray.
            UnityEngine.Ray ret = obj.ray;
            ToLua.Push(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index ray on a nil value");
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_canMove(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            PanCamera obj = (PanCamera)o;
            bool ret = obj.canMove;
            LuaDLL.lua_pushboolean(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index canMove on a nil value");
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_ray(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            PanCamera obj = (PanCamera)o;
            // Replaces the whole ray; ZoomCamera overwrites it again on its next call.
            UnityEngine.Ray arg0 = ToLua.ToRay(L, 2);
            obj.ray = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index ray on a nil value");
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_canMove(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            PanCamera obj = (PanCamera)o;
            // luaL_checkboolean raises a Lua error when slot 2 is not a boolean.
            bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
            obj.canMove = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index canMove on a nil value");
        }
    }
}
