/*
 * Mirrors an Animator's parameters over the network. On the connected local player, Update takes a
 * snapshot of every parameter once per syncRate seconds and sends the array unreliably. On the
 * receiving side, OnReceiveNetworkData applies each value whose runtime type matches its declared
 * parameter type. Triggers are read and written as bool state.
 */
using System;
using UnityEngine;

namespace GoogleNetwork
{
	[AddComponentMenu("GoogleNetwork/NetworkAnimationAsync")]
	[RequireComponent(typeof(Animator))]
	public class NetworkAnimationSync : NetworkBehaviour 
	{
		private Animator animator;
		
		[SerializeField]
		private float syncRate = 0.05f;
		
		private float lastSend;
		
		[Serializable]
		private class SerializableAnimationParameter
		{
			public object value;
			public string name = string.Empty;
			private int parameterType = (int) AnimatorControllerParameterType.Int;
			
			public SerializableAnimationParameter(string name, object value , AnimatorControllerParameterType parameterType)
			{
				
				this.name = name;
				this.value = value;
				this.parameterType = (int) parameterType;
				
			}
			
			public AnimatorControllerParameterType GetParameterType()
			{
				
				return (AnimatorControllerParameterType) parameterType;
				
			}
		}
		
		private SerializableAnimationParameter[] parameters;
		
		void Awake()
		{
			
			animator = GetComponent<Animator>();
			// The array is sized once here, and Update reads animator.parameters with the same
			// index.
			parameters = new SerializableAnimationParameter[animator.parameters.Length];
			
		}
		
		void Update()
		{
			
			// For example, with lastSend at 1.00 the next send happens once Time.time passes 1.05.
			if(IsConnected() && IsLocalPlayer() && lastSend + syncRate < Time.time)
			{
				
				for(int id = 0; id < parameters.Length; id ++)
				{
					
					AnimatorControllerParameter animatorParameter = animator.parameters[id];
					object animatorValue = null;
					
					switch(animatorParameter.type)
					{
						
					case AnimatorControllerParameterType.Bool:
						
						animatorValue = animator.GetBool(animatorParameter.name);
						
						break;
						
					case AnimatorControllerParameterType.Float:
						
						animatorValue = animator.GetFloat(animatorParameter.name);
						
						break;
						
					case AnimatorControllerParameterType.Int:
						
						animatorValue = animator.GetInteger(animatorParameter.name);
						
						break;
						
					case AnimatorControllerParameterType.Trigger:
						
						animatorValue = animator.GetBool(animatorParameter.name);
						
						break;
					}
					
					// Each send makes new entry objects but reuses the same array.
					parameters[id] = new SerializableAnimationParameter(animatorParameter.name, animatorValue , animatorParameter.type);
					
				}
				
				// false means the message is sent unreliably, and a lost snapshot is replaced by
				// the next one.
				SendNetworkMessage(parameters, false);
				
				lastSend = Time.time;
				
			}
			
		}
		
		public override void OnReceiveNetworkData(object data)
		{
			
			// The as-cast gives null for any other kind of payload, and such data is ignored.
			SerializableAnimationParameter[] receivedParameters = data as SerializableAnimationParameter[];
			
			if(receivedParameters == null)
			{
				
				return;
				
			}
			
			foreach(SerializableAnimationParameter animatorParameter in receivedParameters)
			{
				
				// Empty entries and entries without a name are skipped, so the rest still apply.
				if(animatorParameter == null || animatorParameter.name == null)
				{
					
					continue;
					
				}
				
				switch(animatorParameter.GetParameterType())
				{
					
				case AnimatorControllerParameterType.Bool:
					
					// A value of the wrong type is skipped instead of causing a cast exception.
					if(animatorParameter.value is bool)
					{
						animator.SetBool(animatorParameter.name, (bool) animatorParameter.value);
					}
					
					break;
					
				case AnimatorControllerParameterType.Float:
					
					if(animatorParameter.value is float)
					{
						animator.SetFloat(animatorParameter.name, (float) animatorParameter.value);
					}
					
					break;
					
				case AnimatorControllerParameterType.Int:
					
					if(animatorParameter.value is int)
					{
						animator.SetInteger(animatorParameter.name, (int) animatorParameter.value);
					}
					
					break;
					
				case AnimatorControllerParameterType.Trigger:
					
					if(animatorParameter.value is bool)
					{
						animator.SetBool(animatorParameter.name, (bool) animatorParameter.value);
					}
					
					break;					
				}
				
			}			
						
		}
	}
}
