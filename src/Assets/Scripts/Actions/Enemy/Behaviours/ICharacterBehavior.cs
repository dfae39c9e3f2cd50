/*
 * Gives a character's list of Action objects and a request to try adding a bonus action.
 */
using System.Collections.Generic;

public interface ICharacterBehavior
{
    List<Action> Actions { get; }

    void TryToCreateBonusAction();
}
