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

	/// <summary>Reads a private field, as the scene file would have set it.</summary>
	public static T Campo<T>(object alvo, string campo)
	{
		for (Type tipo = alvo.GetType(); tipo != null; tipo = tipo.BaseType)
		{
			FieldInfo f = tipo.GetField(campo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) return (T)f.GetValue(alvo);
		}
		throw new MissingFieldException(alvo.GetType().Name, campo);
	}
}

/// <summary>Plays the start in-process on typed commands, as fast as frames run.</summary>
public static class Partida
{
	/// <summary>A fresh start: Menu is loaded and the commands are typed; returns what it printed.</summary>
	public static string Jogar(params string[] comandos)
	{
		Auxiliar.Limpar();
		Inicio.Preparar();
		return Mais(comandos);
	}

	/// <summary>Types more commands into the running game; returns what it printed.</summary>
	public static string Mais(params string[] comandos)
	{
		var fila = new System.Collections.Concurrent.BlockingCollection<string>();
		foreach (string comando in comandos) fila.Add(comando);
		fila.CompleteAdding();
		var saida = new System.IO.StringWriter();
		System.IO.TextWriter antes = Console.Out;
		Console.SetOut(saida);
		try { Inicio.Executar(fila, saida, false); }
		finally { Console.SetOut(antes); }
		return saida.ToString();
	}

	/// <summary>The controls drawn in the last frame, as the start prints them.</summary>
	public static string Tela() { return Inicio.Tela(); }

	public static T Achar<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
}
