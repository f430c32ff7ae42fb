/*
 * Caches configuration node names read from the S1000 controller, keyed by configuration type and
 * logical id. GetConfig returns a cached entry; on a miss it starts a single-configuration fetch
 * and returns null. The answer arrives later through an OnConfigReceived overload, which fills the
 * cache, clears the pending request and raises OnConfigUpdated. _requests holds the pending type
 * and id pairs, so repeated misses do not send duplicate fetches.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BLEApp.CrossPlatform.Model.Device;
using LORVEVIK.Embedded.Messaging.S1000;
using LORVEVIK.Embedded.Messaging.S1000.Configuration;
using Mobile.Common.Services.Sockets;

namespace BLEApp.CrossPlatform.Services.DeviceConfig
{
  public class DeviceConfigService
  {
    private static readonly DeviceConfigService instance = new DeviceConfigService();
    public static DeviceConfigService Instance
    {
      get { return instance; }
    }

    public event EventHandler<DeviceConfig> OnConfigUpdated;

    // configNodeType -> id - config pair
    private Dictionary<RequestConfigurationNodeType, Dictionary<ushort ,DeviceConfig>> _cache = new Dictionary<RequestConfigurationNodeType, Dictionary<ushort, DeviceConfig>>();

    /// <summary>
    /// Tuples compare by value, so Contains and Remove match any pair with equal type and id.
    /// </summary>
    private List<Tuple<RequestConfigurationNodeType, ushort>> _requests = new List<Tuple<RequestConfigurationNodeType, ushort>>();

    public DeviceConfigService()
    {

    }

    /// <summary>
    /// Only input, output and device configuration types, with an id other than 0 or 0xFFFF, are
    /// served; anything else returns null without a fetch. A miss also returns null even when a
    /// fetch starts, and the value then reaches callers through OnConfigUpdated.
    /// </summary>
    public DeviceConfig GetConfig(RequestConfigurationNodeType configType, ushort id)
    {
      if ((configType == RequestConfigurationNodeType.None) || (configType == RequestConfigurationNodeType.All))
      {
        // not supported via S1000 message to get config
        return null;
      }

      if ((configType != RequestConfigurationNodeType.InputConfiguration) &&
          (configType != RequestConfigurationNodeType.OutputConfiguration) &&
          (configType != RequestConfigurationNodeType.DeviceConfiguration))
      {
        return null;
      }

      if ((id == 0) || (id == 0xFFFF))
      {
        return null;
      }

      DeviceConfig deviceConfig = null;
      bool isAvailable = false;

      if (_cache.ContainsKey(configType))
      {
        var cacheByConfigType = _cache[configType];

        if (cacheByConfigType.ContainsKey(id))
        {
          deviceConfig = cacheByConfigType[id];
          isAvailable = true;
        }
      }

      if (!isAvailable) // cannot get from cache, request from device directly
      {
        var pair = Tuple.Create(configType, id);

        // A pair already pending returns null at once, so a burst of lookups for one node sends a
        // single fetch.
        if (_requests.Contains(pair))
        {
          NetLogger.LogMessage($"DeviceConfigService::GetConfig() -> already requested single config {configType}, id: {id}");
          return null;
        }

        NetLogger.LogMessage($"DeviceConfigService::GetConfig() -> requesting single config {configType}, id: {id}");

        _requests.Add(pair);

        try
        {
          // The continuation runs only if the fetch faults; it drops the pair so that a later
          // GetConfig can retry. On success the pair stays until the configuration arrives and
          // CreateOrGetCacheItem removes it. The catch covers a synchronous throw from the call
          // itself.
          S1000Controller.Instance.FetchSingleConfiguration(configType, id)
            .ContinueWith(fetch => _requests.Remove(pair), TaskContinuationOptions.OnlyOnFaulted);
        }
        catch
        {
          NetLogger.LogMessage($"DeviceConfigService::GetConfig() -> cannot fetch single config {configType}, id: {id}");
          _requests.Remove(pair);
        }
      }

      return deviceConfig;
    }

    /// <summary>
    /// Input maps to InputConfiguration, Output to OutputConfiguration and Controller to
    /// DeviceConfiguration. Any other node type stays None, which the overload above turns into
    /// null.
    /// </summary>
    public DeviceConfig GetConfig(DeviceNodeType configType, ushort id)
    {
      RequestConfigurationNodeType requestConfigurationNodeType = RequestConfigurationNodeType.None;
      switch (configType)
      {
        case DeviceNodeType.Input:
          {
            requestConfigurationNodeType = RequestConfigurationNodeType.InputConfiguration;
            break;
          }
        case DeviceNodeType.Output:
          {
            requestConfigurationNodeType = RequestConfigurationNodeType.OutputConfiguration;
            break;
          }
        case DeviceNodeType.Controller:
          {
            requestConfigurationNodeType = RequestConfigurationNodeType.DeviceConfiguration;
            break;
          }
      }

      return GetConfig(requestConfigurationNodeType, id);
    }

    /// <summary>
    /// The three overloads differ only in the configuration type they store under. Each reuses an
    /// existing cache entry, so subscribers holding an earlier DeviceConfig see its fields change
    /// in place.
    /// </summary>
    public void OnConfigReceived(DeviceConfiguration config)
    {
      ushort configId = config.LogicalId;
      RequestConfigurationNodeType configType = RequestConfigurationNodeType.DeviceConfiguration;

      DeviceConfig deviceConfig = CreateOrGetCacheItem(configType, config.LogicalId);
      UpdateConfig(deviceConfig, configType, configId, config.Name);

      OnConfigUpdated?.Invoke(this, deviceConfig);
    }

    public void OnConfigReceived(InputConfiguration config)
    {
      ushort configId = config.LogicalId;
      RequestConfigurationNodeType configType = RequestConfigurationNodeType.InputConfiguration;

      DeviceConfig deviceConfig = CreateOrGetCacheItem(configType, config.LogicalId);
      UpdateConfig(deviceConfig, configType, configId, config.Name);

      OnConfigUpdated?.Invoke(this, deviceConfig);
    }

    public void OnConfigReceived(OutputConfiguration config)
    {
      ushort configId = config.LogicalId;
      RequestConfigurationNodeType configType = RequestConfigurationNodeType.OutputConfiguration;

      DeviceConfig deviceConfig = CreateOrGetCacheItem(configType, config.LogicalId);
      UpdateConfig(deviceConfig, configType, configId, config.Name);

      OnConfigUpdated?.Invoke(this, deviceConfig);
    }

    /// <summary>
    /// Creates the per-type dictionary and the entry on first use. It also ends any pending fetch
    /// for this pair, even when the configuration arrived unrequested.
    /// </summary>
    protected DeviceConfig CreateOrGetCacheItem(RequestConfigurationNodeType configType, ushort id)
    {
      if (!_cache.ContainsKey(configType))
      {
        _cache[configType] = new Dictionary<ushort, DeviceConfig>();
      }

      var cacheByConfigType = _cache[configType];

      if (!cacheByConfigType.ContainsKey(id))
      {
        cacheByConfigType[id] = new DeviceConfig();
      }

      var pair = Tuple.Create(configType, id);
      if (_requests.Contains(pair))
      {
        _requests.Remove(pair);
      }

      return cacheByConfigType[id];
    }

    /// <summary>
    /// Overwrites all three fields; the name is stored exactly as the controller sent it.
    /// </summary>
    protected void UpdateConfig(DeviceConfig config, RequestConfigurationNodeType configType, ushort id, string name)
    {
      config.Id = id;
      config.ConfigType = configType;
      config.Name = name;

      NetLogger.LogMessage($"DeviceConfigService::UpdateConfig() -> updated config in cache {configType}, id: {id}, name: {name}");
    }
  }
}
