using System;
using System.Collections.Generic;
using System.Diagnostics;
using MellaLio.Common;

namespace MellaLio.Enterprise.ClientApp
{
    /// <summary>
    /// Updates to PowerTasks from powerupdate can have 3 possible outcomes
    /// 1. A PowerScheme Update - This is just an update of an existing power scheme
    ///                           Name Change   - The mellalio scheme id is the same, server overrides client's name
    ///                           Settings Chang- One or more power settings change for an already existing scheme
    /// 2. A PowerScheme Delete - PowerTask on server is removed, locally it can be safely deleted
    /// 3. A PowerScheme Add    - A PowerTask is created on the server, we must create a local one
    /// 
    /// Note: Updates to PowerTasks from local admin GUI result in an entirely new scheme from
    ///       PowerSchduleProceessor's standpoint.  
    /// 
    ///       Local admin GUI prior to any updates:  Scheme1
    ///       Local admin GUI after update:          Scheme2
    ///       
    ///       The effect of this is that changes to a PowerTask's PowerScheme are treated like a remove and add
    ///       This is important because plans from server package should not get deleted by local admin backgrounding.
    /// </summary>
    public static class PowerScheduleProcessor
    {
        /// <summary>
        /// Entry for the scheduled /loadconfig run; any failure is wrapped so callers see a single
        /// LoadConfigurationException type.
        /// </summary>
        public static void BatchLoadConfiguration()
        {
            try
            {
                PowerScheduleProcessor.LoadConfiguration(ClientConfiguration.SchemesPath);
            }
            catch(Exception e)
            {
                throw new LoadConfigurationException(ClientStrings.PowerScheduleProcessor_LoadConfigurationError, e);
            }
        }

        /// <summary>
        /// Synchronizes current local power task collection with server
        /// </summary>
        public static PowerTaskLoadResultSet LoadConfiguration(string savePath)
        {
            // Validation errors abort the load before the server is contacted or any local state
            // changes.
            var clientValidationErrors = new EnterpriseClientValidator().ValidateClient();
            if (clientValidationErrors.Count > 0)
                throw new ClientValidationException(clientValidationErrors);


            ClientPowerSchedule remoteClientPowerSchedule = Repository.GetSchedule();

            PowerSchedule remoteSchedule = remoteClientPowerSchedule.PowerSchedule;

            PowerTaskLoadResultSet powerTaskLoadResultSet = new PowerTaskLoadResultSet();
            powerTaskLoadResultSet.ClientStatus = remoteClientPowerSchedule.Status;

            //Client status information
            if (powerTaskLoadResultSet.ClientStatus == ClientStatus.Unlicensed)
                Logger.LogMessage(ClientStrings.PowerScheduleProcessor_UnlicensedClient, System.Diagnostics.EventLogEntryType.Warning);
            else if (powerTaskLoadResultSet.ClientStatus == ClientStatus.Deactivated)
                Logger.LogMessage(ClientStrings.PowerScheduleProcessor_DeactivatedClient, System.Diagnostics.EventLogEntryType.Warning);

            //Save Update Interval
            if (ClientConfiguration.Instance.UpdateInterval != remoteSchedule.UpdateInterval)
            {
                // The new interval is saved now, but the heartbeat task only picks it up when
                // ConfigureHeartbeat runs after this method.
                ClientConfiguration.Instance.UpdateInterval = remoteSchedule.UpdateInterval;
                ClientConfiguration.Instance.Save();
            }
            PowerTaskCollection localPowerTasks = null;
            try
            {
                // The collection is always read from SchemesPath rather than savePath.
                localPowerTasks = new PowerTaskCollection(ClientConfiguration.SchemesPath);
            }
            catch (Exception e)
            {
                //fuller error msg. will come from the powerTaskCollection
                Logger.LogMessage("Uknown error loading PowerTaskCollection\n" + e.ToString(), EventLogEntryType.Warning);
                // An unreadable local file is replaced with an empty collection, so every remote
                // scheme is then treated as new.
                localPowerTasks = new PowerTaskCollection();
                localPowerTasks.SaveToXml(ClientConfiguration.SchemesPath);
            }
            powerTaskLoadResultSet.PowerTaskCollection = localPowerTasks;

            //remove scheduled tasks other than the heartbeat
            PowerTaskCollection.DeleteNonHeartbeatTasks();

            List<PowerTask> updatedTasks = new List<PowerTask>();

            //Update existing tasks or add new ones
            foreach(PowerScheme remoteScheme in remoteSchedule)
            {
                //Try to find local equivalent of remote scheme
                PowerTask localTask = null;
                // Matching is by scheme Id only; if several local tasks share an Id, the last one
                // wins.
                foreach(PowerTask localPowerTask in localPowerTasks)
                {
                    if(localPowerTask.PowerScheme.Id == remoteScheme.Id)
                        localTask = localPowerTask;
                }

                if (localTask == null)
                {
                    //Local match is not found
                    PowerTask newTask = new PowerTask();
                    newTask.PowerScheme = remoteScheme;

                    localPowerTasks.Add(newTask);
                    // The scheme is written to disk immediately, while the collection file is only
                    // written by SaveToXml further down.
                    newTask.SavePowerScheme();

                    Logger.LogDebug("Creating a new PowerTask:" + newTask.Name);
                    updatedTasks.Add(newTask);
                }
                else
                {
                    //We are about to override with latest info
					//Note:  
                        //We save down the scheme to ensure the latest copy exists on disk BEFORE we 
                        //call any other power task functions (apply power scheme.) 
                        //For example if we needed this info in our push power status we'd want an up-to-date
                        //copy.  This would not be used as though its like a pending transactions scenario.
                    //We want to will not write to the client config file until save() is called at the end of load process
                    //We could have failures down the road and don't want client in some inconsistent state
                    Logger.LogDebug("Begin applying updates to existing PowerTask:" + localTask.Name);
                    localTask.PowerScheme = remoteScheme;
                    localTask.SavePowerScheme();
                    updatedTasks.Add(localTask);
                }
            }

            //All remote powertasks are updated or created, delete the stale tasks
            List<PowerTask> removedTasks = new List<PowerTask>();

            // The index only advances when nothing is removed, because RemoveAt shifts the next
            // item into slot i.
            for(int i=0;i<localPowerTasks.Count;)
            {
                PowerTask localPowerTask = localPowerTasks[i];
                bool found = false;

                foreach(PowerScheme remoteScheme in remoteSchedule)
                {
                    if (remoteScheme.Id == localPowerTask.PowerScheme.Id)
                        found = true;
                }

                if (!found)
                {
                    // A local task whose Id is missing from the remote schedule is stale; with an
                    // empty remote schedule every local task is removed.
                    localPowerTasks.RemoveAt(i);
                    removedTasks.Add(localPowerTask);
                }
                else
                {
                    //Was found, we are not removing it so move to the next one
                    i++;
                }
            }

            //Activate our scheduled task
            PowerTask scheduledPowerTask = ScheduleCalculator.GetCurrentlyApplicablePowerTask(localPowerTasks);

			// No task may apply at this time, in which case nothing is activated and no status is
			// sent.
			if (scheduledPowerTask != null)
			{
	            Logger.LogDebug("Activating PowerPlan:" + scheduledPowerTask.Name + " " + scheduledPowerTask.Id);
                // The due plan is applied before stale plans are deleted, so the OS is not left
                // without the active plan during deletion.
                scheduledPowerTask.ApplyPowerScheme();

                //Write our power status update
                Repository.SendPowerStatus();
			}

            //Delete the plans from the OS
            foreach(PowerTask removedTask in removedTasks)
            {
                Logger.LogDebug("Deleting old PowerTask" + removedTask.Name + " " + removedTask.Id);

                try
                {
                    // A plan already gone from the OS counts as deleted.
                    removedTask.DeletePowerScheme();
                }
                catch(LocalSchemeNotFoundException)
                {
                    //Do nothing
                }
            }

            //Write changes to our client db file
            localPowerTasks.SaveToXml();

            //Cull plans from OS no longer recognized by our db (this could have happened due to a gui schedule update)
            try
            {
                // Only plans from this run's updated tasks are kept; anything else the OS holds is
                // culled, and a culling failure is logged rather than failing the load.
                OSProvider.GetAdapter().CullOrphanedPlans(updatedTasks);
            }
            catch(Exception e)
            {
                Logger.LogMessage("Error culling power plans\n" + e.ToString(), EventLogEntryType.Error);
            }

            // Ping settings are applied last, so they stay unchanged whenever an earlier step
            // throws.
            PingProcessor.ConfigurePings(remoteClientPowerSchedule.SendPings, remoteClientPowerSchedule.PingInterval);
            return powerTaskLoadResultSet;
        }
    }
}
