using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

/// <summary>
/// Starts the program afresh, as a new process would: every static of the game and of the stand-ins
/// back to its initial value, then the host's scene. Commands run through the host as stdin lines do.
/// </summary>
public class Play {
	public readonly Host host;
	readonly StringWriter output = new StringWriter();

	public Play(params string[] args) {
		foreach (var asm in new[] { typeof(Game).Assembly, typeof(GameObject).Assembly, typeof(Host).Assembly })
			foreach (var type in asm.GetTypes().Where(t => !t.IsGenericTypeDefinition)) {
				foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				if (type.TypeInitializer == null) continue;
				// Reflection's Invoke skips a type initializer that has run; a direct call runs it again.
				var rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
				var il = rerun.GetILGenerator();
				il.Emit(OpCodes.Call, type.TypeInitializer);
				il.Emit(OpCodes.Ret);
				rerun.Invoke(null, null);
			}
		UnityEngine.Random.InitState(1);
		host = new Host(args, output);
	}

	/// <summary>Runs command lines and returns what they printed.</summary>
	public string Run(params string[] lines) {
		output.GetStringBuilder().Clear();
		foreach (var line in lines) host.Execute(line);
		return output.ToString();
	}

	public string Show() { return Run("show"); }
	public Game round { get { return host.main.game; } }
}
