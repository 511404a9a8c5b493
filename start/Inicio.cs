using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. It registers the scenes, loads "Menu", runs the frames,
/// takes one typed command between frames and prints the screen whenever what is drawn changes.
/// </summary>
public static class Inicio
{
	public static void Main()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		var fila = new BlockingCollection<string>();
		var leitor = new Thread(() =>
		{
			string linha;
			while ((linha = Console.In.ReadLine()) != null) fila.Add(linha);
			fila.CompleteAdding();
		}) { IsBackground = true };
		leitor.Start();
		Preparar();
		Executar(fila, Console.Out, true);
	}

	/// <summary>Registers the game's scenes and asks for "Menu".</summary>
	public static void Preparar()
	{
		Cenas.Registrar();
		Application.LoadLevel("Menu");
	}

	/// <summary>
	/// Runs frames until quit, or until the commands end and their waits are over. In real time a
	/// frame takes 1/30 s; otherwise the frames run as fast as they can.
	/// </summary>
	public static void Executar(BlockingCollection<string> comandos, TextWriter saida, bool tempoReal)
	{
		bool sair = false;
		Engine.Quit += () => sair = true;
		int esperar = 0;
		string tela = null;
		var relogio = System.Diagnostics.Stopwatch.StartNew();
		while (!sair)
		{
			if (esperar > 0)
			{
				esperar--;
			}
			else if (tempoReal ? comandos.TryTake(out string linha) : comandos.TryTake(out linha, Timeout.Infinite))
			{
				esperar = Comando(linha, saida, ref sair);
			}
			else if (comandos.IsCompleted)
			{
				break;
			}
			if (sair) break;
			Engine.Frame();
			string nova = Tela();
			if (nova != tela) saida.Write(nova);
			tela = nova;
			if (tempoReal)
			{
				int atraso = (int)(Time.frameCount * 1000 / 30 - relogio.ElapsedMilliseconds);
				if (atraso > 0) Thread.Sleep(atraso);
			}
		}
		saida.Flush();
	}

	/// <summary>The scene's name, then each control drawn in the last frame.</summary>
	public static string Tela()
	{
		var texto = new System.Text.StringBuilder();
		texto.AppendLine("== " + (Engine.ActiveSceneName ?? "(none)") + " ==");
		foreach (DrawnControl c in GUI.drawn)
		{
			string numero = c.kind == "Button" ? " " + c.button : string.Empty;
			texto.AppendLine("  [" + c.kind + numero + "] " + c.text.Replace("\n", " / ") + (c.enabled ? string.Empty : " (off)"));
		}
		return texto.ToString();
	}

	/// <summary>Takes one typed command; returns how many frames to run before the next.</summary>
	private static int Comando(string linha, TextWriter saida, ref bool sair)
	{
		string[] partes = linha.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (partes.Length == 0) return 0;
		string resto = linha.Trim().Substring(partes[0].Length).Trim();
		try
		{
			switch (partes[0])
			{
				case "click":
					GUI.Click(resto);
					break;
				case "key":
					Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), resto, true));
					break;
				case "touch":
					Input.AddTouch(new Touch
					{
						position = new Vector2(Numero(partes[1]), Numero(partes[2])),
						phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), partes[3], true),
						deltaPosition = partes.Length > 5 ? new Vector2(Numero(partes[4]), Numero(partes[5])) : new Vector2(0f, 0f)
					});
					break;
				case "stick":
					Joystick().position = new Vector3(Numero(partes[1]), Numero(partes[2]), 0f);
					break;
				case "wait":
					return Math.Max(0, (int)(Numero(partes[1]) * 30) - 1);
				case "status":
					saida.WriteLine(Estado());
					break;
				case "quit":
					sair = true;
					break;
				default:
					saida.WriteLine("commands: click N|text, key KeyCode, touch x y phase [dx dy], stick x y, wait seconds, status, quit");
					break;
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is NullReferenceException)
		{
			saida.WriteLine("? " + linha + " (" + e.Message + ")");
		}
		return 0;
	}

	private static float Numero(string texto) { return float.Parse(texto, CultureInfo.InvariantCulture); }

	// The joystick asset's output: the local player's joystickPosicao.
	private static Transform Joystick()
	{
		return GameObject.FindGameObjectWithTag("Controle").GetComponent<controleMovimento>().joystickPosicao;
	}

	/// <summary>The scene and the round's figures.</summary>
	public static string Estado()
	{
		return string.Format(CultureInfo.InvariantCulture,
			"scene {0}; map {1}; points {2}/{3}; prey {4}; time {5:F1}/{6:F0}; winner {7}; gameover {8}",
			Engine.ActiveSceneName, Estatico.mapaIndice, Estatico.pontos, Estatico.pontosMapa, Estatico.presas,
			Estatico.tempo, Estatico.tempoMapa, Estatico.vencedor, PontuacaoControle.gameover);
	}
}
