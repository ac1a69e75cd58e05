/*
 * Carries the ids of changed vehicles and the kind of change, both set once in the constructor;
 * the id sequence is stored as given.
 */
using System.Collections.Generic;

namespace SymeBex.DomainModel.Messages
{
    public class VehiclesChangedMessage
    {
        public VehiclesChangedMessage(IEnumerable<int> vehicleIdList, ChangeType changeType)
        {
            VehicleIdList = vehicleIdList;
            ChangeType = changeType;
        }

        public IEnumerable<int> VehicleIdList { get; private set; }
        public ChangeType ChangeType { get; private set; }
    }
}
