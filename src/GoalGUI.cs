using UnityEngine;

// The goal screen QuestGUI stands back for while it is enabled; nothing in the game opens it yet.
public class GoalGUI : BaseScript
{
    public static GoalGUI Instance;

    void Awake()
    {
        Instance = this;
    }
}
