using System;
using System.Collections.Generic;

namespace MellaLio
{
    /// <summary>
    /// What the library and the client call on the power adapter of the running OS, which
    /// OSProvider.GetAdapter returns.
    /// </summary>
    public interface IOSPowerAdapter
    {
        void ApplyPowerScheme(PowerTask scheme);
        void SavePowerScheme(PowerTask pt);
        void DeletePowerScheme(PowerTask pt);
        List<PowerTask> GetLocalSchemes();
        String GetCurrentPowerPlan();
        void CullOrphanedPlans(List<PowerTask> validPlans);
    }
}
