using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Puts the game back as a fresh start would find it: the engine emptied and every static field of
/// the game and the stand-ins back at the value it had before the first test ran.
/// </summary>
public static class Auxiliar
{
	private static Dictionary<FieldInfo, object> inicial;

	public static void Limpar()
	{
		if (inicial == null)
		{
			inicial = new Dictionary<FieldInfo, object>();
			foreach (Type tipo in new[] { typeof(Estatico), typeof(Inicio), typeof(GooglePlayGames.PlayGamesPlatform) }.SelectMany(t => t.Assembly.GetTypes()))
			{
				if (tipo.IsGenericTypeDefinition) continue;
				RuntimeHelpers.RunClassConstructor(tipo.TypeHandle);
				foreach (FieldInfo campo in tipo.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!campo.IsLiteral && !campo.IsInitOnly) inicial[campo] = campo.GetValue(null);
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> par in inicial) par.Key.SetValue(null, par.Value);
		Engine.Reset();
	}
}
