/*
 * Answers the calls that client machines make to the server. GetPowerSchedule identifies the
 * caller by its directory computer account, registers or updates it in the shared client list,
 * decides its licence state, and returns the schedule of the first configured rule that matches
 * it, serialized into the result. SetClientStatus and SendClientPing only update clients already
 * registered. Every read or change of the client list and configuration happens while
 * Program.SyncRoot is held, and changes are saved before the lock is released. Failures become
 * result fields or message strings; they are not thrown to the caller.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using MellaLio.Common;
using MellaLio.Server.AD;
using MellaLio.Server.Repository;
using MellaLio.Server.Rules;

namespace MellaLio.Server
{
    /// <summary>
    /// Serves the client agents: their schedules, status reports and pings.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class ClientService : IClientService
    {
        public ScheduleResult GetPowerSchedule(ClientInfo info)
        {
            // Every return path hands back this object; Success and Result tell the client which
            // case applied.
            ScheduleResult result = new ScheduleResult();
            try
            {
                ADComputer computer;
                try
                {
                    // The directory look-up runs before the lock is taken, so a slow directory
                    // does not hold up other callers; if it fails the client is not registered at
                    // all.
                    computer = ADComputer.FromDomainAccount(info.MachineName);
                }
                catch (Exception e)
                {
                    result.Success = false;
                    result.Result = "ComputerAccountNotFoundException";
                    result.ErrorDetails = e.Message;
                    return result;
                }

                lock (Program.SyncRoot)
                {
                    // A first request from an unknown account registers it; later requests reuse
                    // the same entry.
                    Client client = Program.Clients.FindByAccount(info.MachineName);
                    if (client == null)
                        client = Program.Clients.Add(info.MachineName);
                    // The name is refreshed from the directory on every request.
                    client.Name = computer.Name;
                    Program.Clients.RecordAccess(client, info);

                    // An unlicensed client takes a seat if one is free; active clients hold them.
                    if (client.Status == ClientStatus.Deactivated)
                        result.Result = "DeactivatedClient";
                    else if (client.Status == ClientStatus.Active)
                        result.Result = "OK";
                    else if (Program.Clients.ActiveCount < Program.GetLicenseSeats())
                    {
                        // Example: with 10 seats and 9 active clients this one becomes the tenth;
                        // the next new client gets UnlicensedClient until a seat is freed.
                        client.Status = ClientStatus.Active;
                        result.Result = "AcquiredLicense";
                    }
                    else
                        result.Result = "UnlicensedClient";
                    // Saved before rule matching, so registration and any seat taken are kept even
                    // when no rule matches below.
                    Program.Clients.Save();

                    PowerSchedule schedule = null;
                    // Rules are tried in their configured order and the first match wins, so
                    // moving a rule changes which schedule a client gets.
                    foreach (IRule rule in Program.Configuration.Rules)
                        if (TestRule(rule, info))
                        {
                            schedule = rule.PowerSchedule;
                            break;
                        }
                    if (schedule == null)
                    {
                        result.Success = false;
                        result.Result = "NoMatchingRule";
                        result.ErrorDetails = "No rule matches " + info.MachineName;
                        return result;
                    }

                    // An unlicensed or deactivated client gets no power schemes, only the interval
                    // at which to ask again.
                    if (client.Status != ClientStatus.Active)
                    {
                        PowerSchedule empty = new PowerSchedule();
                        empty.Id = Guid.Empty;
                        empty.Name = result.Result;
                        empty.UpdateInterval = schedule.UpdateInterval;
                        schedule = empty;
                    }

                    result.Payload = SerializationUtil.SerializeObject(schedule);
                    // Clients are told to ping only when the server monitors them through client
                    // messages.
                    result.SendPings = Program.Configuration.MonitorMethod == ClientMonitorMethod.ClientMessage;
                    result.PingInterval = Program.PingInterval;
                    result.Success = true;
                }
            }
            catch (Exception e)
            {
                // Any other failure is logged and reported with the exception's type name as the
                // result code.
                Logger.LogMessage("Error serving the schedule of " + info.MachineName + "\n" + e.ToString(), EventLogEntryType.Error);
                result.Success = false;
                result.Result = e.GetType().Name;
                result.ErrorDetails = e.Message;
            }
            return result;
        }

        /// <summary>
        /// A rule that fails on this client (e.g. a user group rule with no user logged on) does
        /// not match it.
        /// </summary>
        private static bool TestRule(IRule rule, ClientInfo info)
        {
            try
            {
                return rule.TestRule(info);
            }
            catch (Exception e)
            {
                // Logged as a warning, since the loop in GetPowerSchedule simply moves on to the
                // next rule.
                Logger.LogMessage("Error testing rule " + rule.Name + " on " + info.MachineName + "\n" + e.ToString(), EventLogEntryType.Warning);
                return false;
            }
        }

        public string SetClientStatus(ClientInfo info)
        {
            try
            {
                lock (Program.SyncRoot)
                {
                    Client client = Program.Clients.FindByAccount(info.MachineName);
                    // Unlike GetPowerSchedule, this never registers a new client.
                    if (client == null)
                        return "Unknown client " + info.MachineName;
                    Program.Clients.RecordAccess(client, info);
                    Program.Clients.Save();
                    return "OK";
                }
            }
            catch (Exception e)
            {
                // Errors come back as the message text; success is the exact string OK.
                return e.Message;
            }
        }

        public string SendClientPing(ClientInfo info)
        {
            try
            {
                lock (Program.SyncRoot)
                {
                    Client client = Program.Clients.FindByAccount(info.MachineName);
                    if (client == null)
                        return "Unknown client " + info.MachineName;
                    // Each ping records the client as awake.
                    Program.Clients.AddPing(client, PowerStatus.Awake);
                    Program.Clients.Save();
                    return "OK";
                }
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
    }
}
