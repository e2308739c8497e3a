// Stand-in for the Unity engine (not Unity's code): Animator without a controller. The host declares which
// bool/trigger parameter enters which state on which layer and for how long (Host.DeclareState); a state
// runs for its length in scaled time times speed, then the layer returns to its default state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string state;
		internal string layerName;

		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }

		public bool IsName(string name)
		{
			return name == state || name == layerName + "." + state;
		}
	}

	public class Animator : Behaviour
	{
		class Rule
		{
			public string parameter, state;
			public float length;
			public int layer;
		}

		[Serializable]
		class Layer
		{
			public string name, state;
			public float time, length = 1f, weight = 1f;
			public bool ended;
		}

		List<Rule> rules = new List<Rule>();
		List<Layer> layers = new List<Layer>();

		public float speed { get; set; } = 1f;

		internal void Declare(string parameter, string state, float length, int layer)
		{
			rules.Add(new Rule { parameter = parameter, state = state, length = length, layer = layer });
		}

		Layer GetLayer(int index)
		{
			while (layers.Count <= index)
			{
				Layer layer = new Layer { name = layers.Count == 0 ? "Base Layer" : null };
				layers.Add(layer);
				Enter(layer, DefaultState(layers.Count - 1), 1f);
			}
			return layers[index];
		}

		string DefaultState(int layer)
		{
			Rule rule = rules.FindLast(r => r.parameter == null && r.layer == layer);
			return rule != null ? rule.state : "Default";
		}

		static void Enter(Layer layer, string state, float length)
		{
			layer.state = state;
			layer.length = length > 0f ? length : 1f;
			layer.time = 0f;
			layer.ended = false;
		}

		// A trigger (re)starts its state; a bool set true starts it unless it is already running.
		void EnterFor(string parameter, bool restart)
		{
			foreach (Rule rule in rules)
			{
				Layer layer = rule.parameter == parameter ? GetLayer(rule.layer) : null;
				if (layer != null && (restart || layer.state != rule.state))
				{
					Enter(layer, rule.state, rule.length);
				}
			}
		}

		void Update()
		{
			for (int i = 0; i < layers.Count; i++)
			{
				Layer layer = layers[i];
				if (layer.ended)
				{
					Enter(layer, DefaultState(i), 1f);
				}
				layer.time += Time.deltaTime * speed;
				if (layer.time >= layer.length && layer.state != DefaultState(i))
				{
					layer.ended = true;
				}
			}
		}

		public void Play(string stateName, int layer = -1)
		{
			Rule rule = rules.Find(r => r.state == stateName && (layer < 0 || r.layer == layer));
			Enter(GetLayer(rule != null ? rule.layer : Math.Max(layer, 0)), stateName, rule != null ? rule.length : 1f);
		}

		public void SetTrigger(string name)
		{
			EnterFor(name, true);
		}

		public void SetBool(string name, bool value)
		{
			if (value)
			{
				EnterFor(name, false);
			}
		}

		// No declared state depends on a float parameter.
		public void SetFloat(string name, float value)
		{
		}

		public int GetLayerIndex(string layerName)
		{
			GetLayer(0);
			int index = layers.FindIndex(l => l.name == layerName);
			if (index < 0)
			{
				index = layers.FindIndex(1, l => l.name == null);
				if (index < 0)
				{
					index = layers.Count;
				}
				GetLayer(index).name = layerName;
			}
			return index;
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
			GetLayer(layerIndex).weight = weight;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Layer layer = GetLayer(layerIndex);
			return new AnimatorStateInfo { state = layer.state, layerName = layer.name, normalizedTime = layer.time / layer.length, length = layer.length };
		}
	}
}
