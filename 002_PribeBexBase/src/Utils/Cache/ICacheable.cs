/*
 * Version id of a cached object. Null means no version has been assigned.
 */
using System;

namespace PribeBex.Base.Utils.Cache;

public interface ICacheable
{
    Guid? VersionObjetoId { get; set; }
}
