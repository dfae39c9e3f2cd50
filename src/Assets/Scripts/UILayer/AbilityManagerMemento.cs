/*
 * Saved state of the ability manager: one memento per ability group.
 */
using System.Collections.Generic;

public class AbilityManagerMemento
{
    public List<GroupOfAbilitiesMemento> Groups { get; set; }
}
