/*
 * Loads the pin node descriptors for the base device and for three expansion cards from embedded
 * JSON files, once, when the singleton is built. Each set is exposed as a dictionary keyed by node
 * id. GetDeviceNodeDescriptors reads and parses one file and swallows read and parse errors, so a
 * missing, empty or unparsable file yields a null dictionary for that set rather than a failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Mobile.Common.Core;
using Mobile.Common.Utils;
using Newtonsoft.Json;
using BLEApp.CrossPlatform.Model.Device;

namespace BLEApp.CrossPlatform.Resources
{
  public class ResourceReader
  {
    private static readonly string _deviceNodesFile = $"device_descriptors.json";
    private static readonly string _expansionCardNodesFile = $"inputoutputcard_descriptors.json";
    private static readonly string _expansion6OutputCardNodesFile = $"output6card_descriptors.json";
    private static readonly string _expansionGSMCardNodesFile = $"gsmcard_descriptors.json";

    private static readonly ResourceReader _instance = new ResourceReader();

    public static ResourceReader Instance
    {
      get { return _instance; }
    }

    private ResourceReader()
    {
      DevicePinNodes = GetDeviceNodeDescriptors(_deviceNodesFile);
      ExpansionIO82CardPinNodes = GetDeviceNodeDescriptors(_expansionCardNodesFile);
      Expansion6OutputCardPinNodes = GetDeviceNodeDescriptors(_expansion6OutputCardNodesFile);
      ExpansionGSMCardPinNodes = GetDeviceNodeDescriptors(_expansionGSMCardNodesFile);
    }

    public Dictionary<int, DeviceNodeDescriptor> DevicePinNodes { get; private set; }
    public Dictionary<int, DeviceNodeDescriptor> ExpansionIO82CardPinNodes { get; private set; }
    public Dictionary<int, DeviceNodeDescriptor> Expansion6OutputCardPinNodes { get; private set; }
    public Dictionary<int, DeviceNodeDescriptor> ExpansionGSMCardPinNodes { get; private set; }

    private Dictionary<int, DeviceNodeDescriptor> GetDeviceNodeDescriptors(string file)
    {
      Assembly assembly = typeof(ResourceReader).GetTypeInfo().Assembly;
      DeviceDescriptors deviceDescriptors = null;

      try
      {
        string deviceNodesJson = AppCore.Instance.Application.Utils.GetEmbeddedResourceString(assembly, file);
        if ((deviceNodesJson != null) && (deviceNodesJson.Length > 0))
        {
          deviceDescriptors = DataConvertor.ObjectFromJsonString<DeviceDescriptors>(deviceNodesJson);
        }
      }
      catch(Exception)
      {

      }

      // ToDictionary runs outside the try. A file whose nodes repeat an id, or whose object lacks
      // the nodes key, throws here, and the throw escapes the constructor.
      return deviceDescriptors?.Nodes.ToDictionary(node => node.Id, node => node);
    }
  }

  /// <summary>
  /// One node entry from a descriptor file; the type, name, id, card_id and image keys map onto
  /// these properties.
  /// </summary>
  public class DeviceNodeDescriptor
  {
    [JsonProperty(PropertyName = "type")]
    public DeviceNodeType NodeType { get; set; }

    [JsonProperty(PropertyName = "name")]
    public string Name { get; set; }

    [JsonProperty(PropertyName = "id")]
    public int Id { get; set; }

    [JsonProperty(PropertyName = "card_id")]
    public int CardId { get; set; }

    [JsonProperty(PropertyName = "image")]
    public string Image { get; set; }
  }

  /// <summary>
  /// Matches the top-level object of each descriptor file, whose nodes array holds the entries.
  /// </summary>
  public class DeviceDescriptors
  {
    [JsonProperty(PropertyName = "nodes")]
    public IEnumerable<DeviceNodeDescriptor> Nodes { get; set; }
  }
}
