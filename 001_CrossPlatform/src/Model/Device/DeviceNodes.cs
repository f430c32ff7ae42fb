/*
 * Holds a list of device nodes and passes each incoming event or status message to every node,
 * collecting the indices returned by the nodes that respond. The same list backs lookup by node
 * type and logical id, and Clone, which builds a second container holding the same node entries.
 */
using System;
using System.Collections.Generic;
using LORVEVIK.Embedded.Common.S1000;

namespace BLEApp.CrossPlatform.Model.Device
{
	public class DeviceNodes
	{
		private IList<DeviceNodeImpl> _nodes;
		public IList<DeviceNodeImpl> Nodes
		{
			get { return _nodes; }
		}

		public DeviceNodes()
		{
			ResetNodes();
		}

		/// <summary>
		/// Assigns a new list rather than clearing the old one, so a list obtained earlier through
		/// Nodes keeps its previous contents.
		/// </summary>
		public void ResetNodes()
		{
			_nodes = new List<DeviceNodeImpl>();
		}

		public void AddNode(int index, DeviceNodeType type, int logicalId, S1000DeviceType owner, int onParentId)
		{
			var node = new DeviceNodeImpl(index, type, logicalId);
			node.Owner = owner;
			node.OnParentId = onParentId;
			_nodes.Add(node);
		}
		public void AddNode(DeviceNode node)
		{
			// The cast throws InvalidCastException when the node is not a DeviceNodeImpl.
			_nodes.Add((DeviceNodeImpl)node);
		}

		public List<int> ProcessEvent(MessageDataEventBase eventBase)
		{
			var res = new List<int>();

			foreach (var node in _nodes)
			{
				// результат - node.Index или -1
				var index = node.OnDeviceEventReceived(eventBase);
				// Indices are collected in list order; an empty result means no node responded.
				if (index != -1)
				{
					res.Add(index);
				}
			}

			return res;
		}

		public List<int> ProcessStatus(MessageDataStatusBase statusBase)
		{
			var res = new List<int>();

			foreach (var node in _nodes)
			{
				// результат - node.Index или -1
				var index = node.OnDeviceStatusReceived(statusBase);
				if (index != -1)
				{
					res.Add(index);
				}
			}

			return res;
		}

		public DeviceNodes Clone()
		{
			var clone = new DeviceNodes();
			foreach (var node in _nodes)
			{
				clone.AddNode(node);
			}
			return clone;
		}

		public DeviceNode GetDeviceNode(DeviceNodeType type, int logicalId)
		{
			// Returns the first matching node, or null when none matches.
			DeviceNode res = null;
			foreach (var node in _nodes)
			{
				if (node.NodeType == type && node.LogicalId == logicalId)
				{
					res = node;
					break;
				}
			}
			return res;
		}
	}
}
