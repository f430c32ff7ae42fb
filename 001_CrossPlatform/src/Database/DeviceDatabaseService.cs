/*
 * Supplies the base DatabaseService with an ordering on EventId and, when SelectEnabled is on and
 * Node is set, a filter on Node's logical id and node type for DeviceNodeImpl rows.
 * GetHighestEventId and GetLowestEventId set OrderAscending before reading the first table item,
 * and they leave that shared flag set for any later query.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

using Mobile.Common.Services.Database;

using BLEApp.CrossPlatform.Model.Device;

namespace BLEApp.CrossPlatform.Database
{
  public class DeviceDatabaseService : DatabaseService
  {
    private static readonly DeviceDatabaseService instance = new DeviceDatabaseService();
    public static DeviceDatabaseService Instance
    {
      get { return instance; }
    }

    private DeviceDatabaseService()
    {

    }

    #region Properties

    public DeviceNode Node { get; set; }

    #endregion

    #region Methods

    protected override Expression<Func<T, object>> GetOrderFunc<T>()
    {
      Expression<Func<DeviceNodeImpl, object>> order = v => v.EventId;

      // The 'as' cast yields null for any T other than DeviceNodeImpl.
      return order as Expression<Func<T, object>>;
    }

    protected override Expression<Func<T, bool>> GetSelectFunc<T>()
    {
      if (!SelectEnabled || Node == null)
      {
        return null;
      }

      // Id and type are copied into locals so that the expression captures fixed values, not a
      // Node property that may be replaced later.
      int id = Node.LogicalId;
      int type = (int)Node.NodeType;

      Expression<Func<DeviceNodeImpl, bool>> select = v => (v.LogicalId == id) && ((int)v.NodeType == type);

      return select as Expression<Func<T, bool>>;
    }

    public async Task<ulong> GetHighestEventId()
    {
      try
      {
        OrderAscending = false;
        DeviceNodeImpl node = await FirstTableItem<DeviceNodeImpl>();
        if (node != null)
        {
          return (ulong)node.EventId;
        }
      }
      catch (Exception) { }

      // Zero is returned both when no row is found and when the read throws, so an empty table
      // looks the same as a failure.
      return 0;
    }

    public async Task<ulong> GetLowestEventId()
    {
      try
      {
        OrderAscending = true;
        DeviceNodeImpl node = await FirstTableItem<DeviceNodeImpl>();
        if (node != null)
        {
          return (ulong)node.EventId;
        }
      }
      catch (Exception) { }

      return 0;
    }

    #endregion
  }
}
