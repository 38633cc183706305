// Stand-in for the iOS player's "__Internal" native library: DllImport("__Internal") loads libios_store.so beside the assembly.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	static class NativeLibraries
	{
		static IntPtr s_Internal;

		[ModuleInitializer]
		internal static void Init() { NativeLibrary.SetDllImportResolver(typeof(Object).Assembly, Resolve); }

		// Other names return zero, so the default probing still finds lib<name>.so.
		static IntPtr Resolve(string name, Assembly assembly, DllImportSearchPath? searchPath)
		{
			if (name != "__Internal") return IntPtr.Zero;
			if (s_Internal == IntPtr.Zero)
			{
				string dir = Path.GetDirectoryName(assembly.Location);
				s_Internal = NativeLibrary.Load(Path.Combine(string.IsNullOrEmpty(dir) ? AppContext.BaseDirectory : dir, "libios_store.so"));
			}
			return s_Internal;
		}
	}
}
