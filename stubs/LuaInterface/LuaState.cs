// Lua-layer stand-in: the part of tolua's LuaInterface API that the game's wraps, its binder and the start call.
// The Lua work itself is done by the KeraLua package (real Lua 5.4).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using KeraLua;

namespace LuaInterface
{
    public delegate int LuaCSFunction(IntPtr L);

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }

    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }
    }

    public class LuaState : IDisposable
    {
        private const string ObjectMeta = "tolua_object";

        // Returns three values. First, what finishes a class table: it becomes the metatable of its objects, finding
        // functions in itself, vars through their get and set functions, and what it lacks in its base class.
        // Then what Lua calls each C# function through, and the marker with which a C# function reports an error.
        // A Lua error raised (longjmp) through C# frames breaks .NET, so C# only reports it and Lua raises it.
        private const string Chunk = @"
            local marker = {}
            local function check(first, ...)
                if first == marker then error((...), 2) end
                return first, ...
            end
            local function wrap(f)
                return function(...) return check(f(...)) end
            end
            local function endclass(cls, base)
                local get, set = cls['.get'], cls['.set']
                if base then
                    setmetatable(cls, { __index = base })
                    setmetatable(get, { __index = base['.get'] })
                    setmetatable(set, { __index = base['.set'] })
                end
                cls.__index = function(o, k)
                    local v = cls[k]
                    if v ~= nil then return v end
                    local g = get[k]
                    if g then return g(o) end
                end
                cls.__newindex = function(o, k, v)
                    local s = set[k]
                    if not s then error('field or property ' .. tostring(k) .. ' does not exist', 2) end
                    return s(o, v)
                end
            end
            return endclass, wrap, marker";

        private static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();

        internal readonly Lua lua;
        private readonly List<LuaFunction> functions = new List<LuaFunction>();
        private readonly Dictionary<int, object> objects = new Dictionary<int, object>();
        private readonly int endClass, wrap, marker;
        private int nextId;
        private Type currentBaseType;
        private string currentName;

        public LuaState()
        {
            lua = new Lua();
            states[lua.Handle] = this;
            lua.LoadString(Chunk, "tolua");
            lua.Call(0, 3);
            marker = lua.Ref(LuaRegistry.Index);
            wrap = lua.Ref(LuaRegistry.Index);
            endClass = lua.Ref(LuaRegistry.Index);
            lua.NewMetaTable(ObjectMeta);
            SetFunctions();
            lua.Pop(1);
        }

        internal static LuaState Get(IntPtr L) => states[Lua.FromIntPtr(L).MainThread.Handle];

        public void BeginClass(Type t, Type baseType, string name = null)
        {
            currentBaseType = baseType;
            currentName = name ?? t.Name;
            lua.NewMetaTable(t.FullName);
            SetFunctions();
            lua.GetSubTable(-1, ".get");
            lua.GetSubTable(-2, ".set");
            lua.Pop(2);
        }

        public void RegFunction(string name, LuaCSFunction func)
        {
            PushFunction(func);
            lua.SetField(-2, name);
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            foreach (var (table, func) in new[] { (".get", get), (".set", set) })
            {
                if (func == null)
                    continue;
                lua.GetField(-1, table);
                PushFunction(func);
                lua.SetField(-2, name);
                lua.Pop(1);
            }
        }

        public void EndClass()
        {
            lua.PushCopy(-1);
            lua.SetGlobal(currentName);
            lua.RawGetInteger(LuaRegistry.Index, endClass);
            lua.Insert(-2);
            lua.GetMetaTable(currentBaseType.FullName);
            Check(lua.PCall(2, 0, 0));
        }

        public void DoFile(string fileName) => DoString(File.ReadAllText(fileName), "@" + fileName);

        public void DoString(string chunk, string chunkName = "LuaState.cs")
        {
            Check(lua.LoadString(chunk, chunkName));
            Check(lua.PCall(0, 0, 0));
        }

        // A global of the Lua side: objects become userdata of their class, vectors and rays tables.
        public object this[string name]
        {
            set
            {
                ToLua.Push(lua.Handle, value);
                lua.SetGlobal(name);
            }
        }

        public void Dispose()
        {
            states.Remove(lua.Handle);
            lua.Close();
        }

        internal void PushObject(object o)
        {
            objects[++nextId] = o;
            Marshal.WriteInt32(lua.NewUserData(sizeof(int)), nextId);
            for (Type t = o.GetType(); ; t = t.BaseType)
            {
                if (lua.GetMetaTable(t?.FullName ?? ObjectMeta) != LuaType.Nil)
                    break;
                lua.Pop(1);
            }
            lua.SetMetaTable(-2);
        }

        internal object ToObject(Lua thread, int index)
        {
            if (thread.Type(index) != LuaType.UserData)
                return null;
            objects.TryGetValue(Marshal.ReadInt32(thread.ToUserData(index)), out var o);
            return o;
        }

        // A Lua function held for C#: called on this state, its errors thrown as LuaException.
        internal Action<string> ToAction(Lua thread, int index)
        {
            thread.PushCopy(index);
            int reference = thread.Ref(LuaRegistry.Index);
            return arg =>
            {
                lua.RawGetInteger(LuaRegistry.Index, reference);
                ToLua.Push(lua.Handle, arg);
                Check(lua.PCall(1, 0, 0));
            };
        }

        private void Check(LuaStatus status)
        {
            if (status == LuaStatus.OK)
                return;
            string message = lua.ToString(-1);
            lua.Pop(1);
            throw new LuaException(message);
        }

        private void SetFunctions()
        {
            LuaFunction collect = Collect;
            functions.Add(collect);
            lua.PushCFunction(collect);
            lua.SetField(-2, "__gc");
            PushFunction(ToLua.op_ToString);
            lua.SetField(-2, "__tostring");
        }

        private int Collect(IntPtr L)
        {
            objects.Remove(Marshal.ReadInt32(Lua.FromIntPtr(L).ToUserData(1)));
            return 0;
        }

        // Pushes the Lua function that calls func. An error that func reported (toluaL_exception, in its catch block)
        // goes back with the marker, and Lua raises it once func has returned.
        private void PushFunction(LuaCSFunction func)
        {
            LuaFunction f = L =>
            {
                int results = func(L);
                string error = LuaDLL.TakeError();
                if (error == null)
                    return results;
                var thread = Lua.FromIntPtr(L);
                thread.RawGetInteger(LuaRegistry.Index, marker);
                thread.PushString(error);
                return 2;
            };
            functions.Add(f);
            lua.RawGetInteger(LuaRegistry.Index, wrap);
            lua.PushCFunction(f);
            lua.Call(1, 1);
        }
    }
}
