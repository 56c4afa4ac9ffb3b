/*
 * Contract for data entities identified by a settable Guid Id.
 */
using System;

namespace Apocalypse.NetClient.Models
{
    public interface IDataEntity
    {
        Guid Id { get; set; }
    }
}
