using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Globalization;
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
		GooglePlayGames.PlayGamesPlatform.Instance.RealTime.LeaveRoom();
		System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		foreach (KeyValuePair<FieldInfo, object> par in inicial) par.Key.SetValue(null, par.Value);
		Engine.Reset();
	}

	/// <summary>Reads a private field, as the scene file would have set it.</summary>
	public static T Campo<T>(object alvo, string campo) { return (T)Cenas.Campo(alvo, campo).GetValue(alvo); }

	/// <summary>What the game logs while the action runs.</summary>
	public static string Avisos(Action acao)
	{
		var log = new System.IO.StringWriter();
		System.IO.TextWriter antes = Console.Error;
		Console.SetError(log);
		try { acao(); }
		finally { Console.SetError(antes); }
		return log.ToString();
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

	/// <summary>Runs this side's frames at real time until the condition holds or the time is up.</summary>
	public static bool Ate(Func<bool> condicao, float segundos)
	{
		var relogio = System.Diagnostics.Stopwatch.StartNew();
		while (!condicao())
		{
			if (relogio.Elapsed.TotalSeconds > segundos) return false;
			Engine.Frame();
			System.Threading.Thread.Sleep(33);
		}
		return true;
	}

	/// <summary>The controls drawn in the last frame, as the start prints them.</summary>
	public static string Tela() { return Inicio.Tela(); }

	public static T Achar<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	public static Transform Corpo() { return GameObject.FindGameObjectWithTag("Player").transform; }
	public static controleMovimento Movimento() { return GameObject.FindGameObjectWithTag("Controle").GetComponent<controleMovimento>(); }

	public static string Numero(float valor) { return valor.ToString("F3", CultureInfo.InvariantCulture); }

	/// <summary>One frame of joystick that turns the cat toward a point and walks there.</summary>
	public static void Guiar(Vector3 alvo)
	{
		Transform corpo = Corpo();
		Vector3 caminho = alvo - corpo.position;
		Vector3 frente = corpo.rotation * Vector3.forward;
		float angulo = (float)Math.Atan2(frente.z * caminho.x - frente.x * caminho.z, frente.x * caminho.x + frente.z * caminho.z) * Mathf.Rad2Deg;
		float x = Mathf.Clamp(angulo / 30f, -1f, 1f);
		Partida.Mais("stick " + Numero(x) + " " + (Math.Abs(angulo) < 25f ? "0.6" : "0.05"));
	}

	/// <summary>Hunts the prey with boosts until the round ends or the time runs out; at real time while the other player is in the room.</summary>
	public static void Cacar(float segundos)
	{
		for (int quadro = 0; quadro < segundos * 30 && Engine.ActiveSceneName.StartsWith("Mapa") && !PontuacaoControle.gameover; quadro++)
		{
			IA_Presas presa = Partida.Achar<IA_Presas>();
			if (presa != null && !Movimento().especial) Partida.Mais("key A");
			else Guiar(presa == null ? new Vector3(0f, 0f, 3f) : presa.transform.position);
			if (GooglePlayGames.PlayGamesPlatform.Instance.RealTime.IsRoomConnected()) System.Threading.Thread.Sleep(33);
		}
	}
}

/// <summary>The other player: a second process of the start, on the same room port, fed typed commands.</summary>
public sealed class OutroJogador : IDisposable
{
	private readonly System.Diagnostics.Process processo;
	private readonly System.Text.StringBuilder saida = new System.Text.StringBuilder();
	private bool fechado;

	/// <summary>A fresh room port for this process and the other: one that the system has free now, so no earlier run's closing links hold it.</summary>
	public static void NovaSala()
	{
		var livre = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		livre.Start();
		Environment.SetEnvironmentVariable("ROOM_PORT", ((System.Net.IPEndPoint)livre.LocalEndpoint).Port.ToString());
		livre.Stop();
	}

	public OutroJogador(params string[] comandos)
	{
		var inicio = new System.Diagnostics.ProcessStartInfo("dotnet", "\"" + typeof(Inicio).Assembly.Location + "\"")
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
		};
		processo = System.Diagnostics.Process.Start(inicio);
		processo.OutputDataReceived += (s, e) => { lock (saida) saida.AppendLine(e.Data); };
		processo.ErrorDataReceived += (s, e) => { };
		processo.BeginOutputReadLine();
		processo.BeginErrorReadLine();
		Digitar(comandos);
	}

	public void Digitar(params string[] comandos)
	{
		foreach (string comando in comandos) processo.StandardInput.WriteLine(comando);
		processo.StandardInput.Flush();
	}

	public string Saida { get { lock (saida) return saida.ToString(); } }


	public void Dispose()
	{
		if (fechado) return;
		fechado = true;
		if (!processo.HasExited) processo.Kill(true);
		processo.Dispose();
	}
}

/// <summary>
/// A raw player on the room stand-in: length-prefixed bytes made and read by GoogleNetwork's own
/// Serializer and NetworkData. It hosts (listens first, "p1") or joins ("p2").
/// </summary>
public sealed class ParDaSala : IDisposable
{
	private volatile System.Net.Sockets.TcpClient ligacao;
	private readonly System.Net.Sockets.TcpListener servidor;
	private readonly System.Collections.Concurrent.BlockingCollection<GoogleNetwork.NetworkData> chegadas = new System.Collections.Concurrent.BlockingCollection<GoogleNetwork.NetworkData>();

	private static System.Net.IPEndPoint Endereco()
	{
		return new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, int.Parse(Environment.GetEnvironmentVariable("ROOM_PORT")));
	}

	private ParDaSala(System.Net.Sockets.TcpListener servidor) { this.servidor = servidor; }

	public static ParDaSala Hospedar()
	{
		var servidor = new System.Net.Sockets.TcpListener(Endereco());
		servidor.Start();
		var par = new ParDaSala(servidor);
		servidor.AcceptTcpClientAsync().ContinueWith(t => par.Abrir(t.Result), System.Threading.Tasks.TaskContinuationOptions.OnlyOnRanToCompletion);
		return par;
	}

	public static ParDaSala Entrar()
	{
		var par = new ParDaSala(null);
		var cliente = new System.Net.Sockets.TcpClient();
		cliente.Connect(Endereco());
		par.Abrir(cliente);
		return par;
	}

	private void Abrir(System.Net.Sockets.TcpClient cliente)
	{
		ligacao = cliente;
		System.Net.Sockets.NetworkStream fluxo = cliente.GetStream();
		new System.Threading.Thread(() =>
		{
			try
			{
				var tamanho = new byte[4];
				while (Ler(fluxo, tamanho))
				{
					var dados = new byte[BitConverter.ToInt32(tamanho, 0)];
					if (!Ler(fluxo, dados)) break;
					chegadas.Add((GoogleNetwork.NetworkData)GoogleNetwork.Serializer.Deserialize(dados));
				}
			}
			catch (System.IO.IOException) { }
			catch (ObjectDisposedException) { }
		}) { IsBackground = true }.Start();
	}

	private static bool Ler(System.IO.Stream fluxo, byte[] buffer)
	{
		for (int lidos = 0, n; lidos < buffer.Length; lidos += n)
		{
			n = fluxo.Read(buffer, lidos, buffer.Length - lidos);
			if (n == 0) return false;
		}
		return true;
	}

	public bool Ligado { get { return ligacao != null; } }

	public void Enviar(GoogleNetwork.NetworkData dados)
	{
		byte[] bytes = GoogleNetwork.Serializer.Serialize(dados);
		System.Net.Sockets.NetworkStream fluxo = ligacao.GetStream();
		fluxo.Write(BitConverter.GetBytes(bytes.Length), 0, 4);
		fluxo.Write(bytes, 0, bytes.Length);
	}

	/// <summary>The next message that fits, running this side's frames while it waits; null after 5 s.</summary>
	public GoogleNetwork.NetworkData Receber(Func<GoogleNetwork.NetworkData, bool> serve = null)
	{
		var relogio = System.Diagnostics.Stopwatch.StartNew();
		while (relogio.Elapsed.TotalSeconds < 5)
		{
			if (chegadas.TryTake(out GoogleNetwork.NetworkData dados, 10))
			{
				if (serve == null || serve(dados)) return dados;
			}
			else Engine.Frame();
		}
		return null;
	}

	public void Dispose()
	{
		if (ligacao != null) ligacao.Close();
		if (servidor != null) servidor.Stop();
	}
}
