/*
 * Keeps a login session to the Brirelia site and, while logged in, polls the site on a timer for
 * events, raising OnEventsSynchronizeRequested with them keyed by UTC time. Start must run first:
 * Init subscribes to device session changes and creates the timer, and Connect and Disconnect do
 * nothing until then. Device session updates drive auto-login with stored credentials and also
 * disconnect. Status, announced through OnStatusUpdated, is the shared state that LoggedIn reads.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Mobile.Common.Application.Interfaces.Utils;
using Mobile.Common.Core;
using Mobile.Common.Core.EventHandlers;
using Mobile.Common.Model;
using Mobile.Common.Services.Database;
using Mobile.Common.Services.Sockets;
using Mobile.Common.Settings;

using LORVEVIK.Embedded.Messaging.S1000;

using BLEApp.CrossPlatform.Data.Provider;
using BLEApp.CrossPlatform.Model.Device;
using BLEApp.CrossPlatform.Model.Rest.Account.Events;
using BLEApp.CrossPlatform.Model.Rest.Account.Login;
using BLEApp.CrossPlatform.Model.Rest.Account.Site;
using BLEApp.CrossPlatform.Model.Session;

namespace BLEApp.CrossPlatform.Services
{
  public class BrireliaSiteService
  {
    private static readonly BrireliaSiteService instance = new BrireliaSiteService();
    private static readonly int _updateInterval = 5000;

    public static BrireliaSiteService Instance { get { return instance; } }

    public event EventHandler<BrireliaSiteStatus> OnStatusUpdated;
    public event EventHandler<BrireliaSiteStatusExt> OnDeviceStatusUpdated;
    public event EventHandler<Dictionary<DateTime, EventData>> OnEventsSynchronizeRequested;

    /// <summary>
    /// Keeps OnUpdateEventsTimerElapsed from overlapping when a tick arrives while an earlier
    /// update is still awaiting the network.
    /// </summary>
    private bool _updatingEvents = false;
    /// <summary>
    /// Set at the end of Disconnect so that status changes from a login or poll still in flight
    /// cannot overwrite Disconnected; only Connect clears it.
    /// </summary>
    private bool _disconnecting = false;
    /// <summary>
    /// Site scope for this gateway, fetched lazily on the first poll and cleared by Disconnect.
    /// </summary>
    private string _scope = string.Empty;
    private ITimer _updateEventsTimer;
    private CoreEventHandler _updateEventsTimerHandler;
    private bool _initialized = false;

    /// <summary>
    /// Updating counts as logged in, so a login in progress blocks a second auto-login triggered by
    /// another session update.
    /// </summary>
    public bool LoggedIn
    {
      get
      {
        if (Status == BrireliaSiteStatus.Updating ||
            Status == BrireliaSiteStatus.Connected)
        {
          return true;
        }

        return false;
      }
    }

    /* BrireliaSiteStatus */
    public BrireliaSiteStatus Status { get; set; } = BrireliaSiteStatus.Disconnected;

    public BrireliaSiteService()
    {

    }

    /// <summary>
    /// On the first call Init sets Disconnected, so polling resumes only on later calls made while
    /// Status is still Updating or Connected.
    /// </summary>
    public void Start()
    {
      if (!_initialized)
      {
        Init();
      }
      
      if (LoggedIn)
      {
        _updateEventsTimer.Start();
           
        UpdateStatus(BrireliaSiteStatus.Connected);
      }
    }

    public void Stop()
    {
      Disconnect();
    }

    private void Init()
    {
      /* DeviceSessionState notifier */
      ModelNotifier<DeviceSessionState>.OnUpdated += OnDeviceSessionStateUpdated;

      _updateEventsTimer = AppCore.Utils.CreateTimer(_updateInterval);
      // The lambda attaches a handler to the timer's OnTimerElapsed event; ticks are routed to
      // OnUpdateEventsTimerElapsed.
      _updateEventsTimerHandler = new CoreEventHandler<DateTime>((handler) => { _updateEventsTimer.OnTimerElapsed += handler; }, 
                                                                  OnUpdateEventsTimerElapsed);

      UpdateStatus(BrireliaSiteStatus.Disconnected);

      _initialized = true;
    }

    /// <summary>
    /// Auto-login needs four things: the device logged in, no site session yet, non-empty stored
    /// credentials, and the remembered BrireliaLoggedIn flag. A device logout ends an active site
    /// session.
    /// </summary>
    private async void OnDeviceSessionStateUpdated(object sender, DeviceSessionState state)
    {
      if (state.IsDeviceLoggedIn && !LoggedIn && !string.IsNullOrEmpty(MobileSettings.Instance.BrireliaUserName) && 
                                                 !string.IsNullOrEmpty(MobileSettings.Instance.BrireliaPassword) && 
                                                 MobileSettings.Instance.BrireliaLoggedIn)
      {
        /* Do auto login if device is logged in */
        await DoAutoLogin();
      }

      if (!state.IsDeviceLoggedIn && LoggedIn)
      {
        Disconnect();
      }
    }

    private async Task DoAutoLogin()
    {
      NetLogger.LogMessage("BrireliaSiteService::DoAutoLogin() -> start...");

      UpdateStatus(BrireliaSiteStatus.Updating);

      LoginCredentials credentials = new LoginCredentials()
      {
        Mode = IdentifierMode.Username,
        Identifier = MobileSettings.Instance.BrireliaUserName,
        Password = MobileSettings.Instance.BrireliaPassword,
      };

      // Uses the stored site URL, where Connect takes the URL as a parameter.
      LoginResponse response = await BrireliaDataProvider.LoginAsync(new LoginRequest(MobileSettings.Instance.BrireliaUrl, credentials));

      if (response != null)
      {
        DeviceSessionInfo.BrireliaAuthToken = response.AccessTocken;

        // An immediate poll runs before the timer starts, so events arrive without waiting a full
        // interval; the call is not awaited.
        OnUpdateEventsTimerElapsed(DateTime.Now);

        _updateEventsTimer.Start();

        UpdateStatus(BrireliaSiteStatus.Connected);
      }
      else
      {
        // A failed auto-login wipes the stored credentials, so later session updates no longer
        // retry until Connect stores new ones.
        MobileSettings.Instance.BrireliaUserName = string.Empty;
        MobileSettings.Instance.BrireliaPassword = string.Empty;

        UpdateStatus(BrireliaSiteStatus.Disconnected);
      }
    }

    private async Task UpdateEvents()
    {
      if (LoggedIn)
      {
        // The controller's serial number identifies the gateway whose site scope is looked up.
        GetSiteByGatewayRequest request = new GetSiteByGatewayRequest(S1000Controller.Instance.SerialNumber);

        // The scope lookup is retried on every tick until it returns a response; no events are
        // requested before then.
        if (string.IsNullOrEmpty(_scope))
        {
          GetSiteByGatewayResponse response = await BrireliaDataProvider.GetSiteByGateway(request);

          if (response != null)
          {
            _scope = response.Scope;
          }
        }

        if (!string.IsNullOrEmpty(_scope))
        {
          /* Get new events */
          IEnumerable<EventData> events = await BrireliaDataProvider.GetEvents(new GetEventsRequest(_scope, 500));
          if (events != null)
          {
            SynchronizeEvents(events);
          }
        }
      }
    }

    /// <summary>
    /// The guard flag is reset only after UpdateEvents finishes, so ticks during a slow request are
    /// dropped, not queued.
    /// </summary>
    private async void OnUpdateEventsTimerElapsed(DateTime time)
    {
      if (_updatingEvents)
      {
        return;
      }

      _updatingEvents = true;

      NetLogger.LogMessage("BrireliaSiteService::OnUpdateEventsTimerElapsed() -> time to synchronize events...");

      await UpdateEvents();

      _updatingEvents = false;
    }

    /// <summary>
    /// Passes a device-reported site status, and whether it came over the primary path, to
    /// subscribers without touching Status.
    /// </summary>
    public void UpdateDeviceStatus(BrireliaSiteStatus status, bool onPrimary)
    {
      NetLogger.LogMessage($"BrireliaSiteService::UpdateDeviceStatus() -> status: {status.ToString()}");

      OnDeviceStatusUpdated?.Invoke(this, new BrireliaSiteStatusExt(status, onPrimary));
    }

    /// <summary>
    /// While _disconnecting is set, both the Status change and the event are skipped.
    /// </summary>
    private void UpdateStatus(BrireliaSiteStatus status)
    {
      if (_disconnecting)
      {
        return;
      }

      Status = status;

      NetLogger.LogMessage($"BrireliaSiteService::UpdateStatus() -> status: {status.ToString()}");

      OnStatusUpdated?.Invoke(this, status);
    }

    public async Task Connect(string url, LoginCredentials credentials)
    {
      if (!_initialized)
      {
        return;
      }
      
      // Clearing the flag lets this connect's status updates reach subscribers again.
      _disconnecting = false;

      UpdateStatus(BrireliaSiteStatus.Updating);
      
      LoginResponse response = await BrireliaDataProvider.LoginAsync(new LoginRequest(url, credentials));

      if (response != null)
      {
        // The URL, credentials and remembered login flag are saved only after a successful login;
        // DoAutoLogin later depends on all of them.
        MobileSettings.Instance.BrireliaUrl = url;
        MobileSettings.Instance.BrireliaUserName = credentials.Identifier;
        MobileSettings.Instance.BrireliaPassword = credentials.Password;
        MobileSettings.Instance.BrireliaLoggedIn = true;

        DeviceSessionInfo.BrireliaAuthToken = response.AccessTocken;
        
        NetLogger.LogMessage($"BrireliaSiteService::Connect() -> connected...");

        _updateEventsTimer.Start();

        // Here the timer starts before the immediate poll; the _updatingEvents guard keeps a tick
        // landing during that poll from overlapping it.
        OnUpdateEventsTimerElapsed(DateTime.Now);

        UpdateStatus(BrireliaSiteStatus.Connected);
      }
      else
      {
        UpdateStatus(BrireliaSiteStatus.Disconnected);
      }
    }

    /// <summary>
    /// Clears the remembered login so that later session updates do not auto-login, then stops
    /// polling and drops the scope; stored credentials are kept.
    /// </summary>
    public void Disconnect()
    {
      if (!_initialized)
      {
        return;
      }

      MobileSettings.Instance.BrireliaLoggedIn = false;

      _updateEventsTimer.Stop();

      _scope = string.Empty;

      NetLogger.LogMessage($"BrireliaSiteService::Disconnect() -> disconnected...");

      UpdateStatus(BrireliaSiteStatus.Disconnected);

      // Set after the Disconnected update so that this one still reaches subscribers, while later
      // updates are dropped until Connect.
      _disconnecting = true;
    }

    public void UpdateOfflineStatus()
    {
      NetLogger.LogMessage("BrireliaSiteService::UpdateOfflineStatus() -> offline status");

      Disconnect();
    }

    /// <summary>
    /// Events are keyed by UTC time, so two events with the same timestamp keep only the later one
    /// in enumeration order. Nothing is raised for an empty batch.
    /// </summary>
    private void SynchronizeEvents(IEnumerable<EventData> data)
    {
      Dictionary<DateTime, EventData> events = new Dictionary<DateTime, EventData>();

      foreach (EventData datum in data)
      {
        events[datum.Time.ToUniversalTime()] = datum;
      }

      if (events.Count > 0)
      {
        OnEventsSynchronizeRequested?.Invoke(this, events);
      }
    }
  }
}
