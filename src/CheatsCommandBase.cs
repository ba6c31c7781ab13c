/*
 * Defines text commands that are matched by their first word and run with typed arguments. Exec
 * splits the input on single spaces, skips the first word, parses the following words in order
 * into the delegate's parameter types, and invokes the stored delegate. Generic subclasses cover
 * zero to four parameters. ToString shows the command name with its parameter type names.
 */
using System;
using System.Collections.Generic;

public abstract class CheatsCommandBase
{
    public string Command { get; protected set; }
    public string Description { get; protected set; }

    public CheatsCommandBase(string command, string description = "")
    {
        Command = command;
        Description = description;
    }

    public virtual List<string> GetParameters ()
    {
        return new List<string>();
    }

    /// <summary>
    /// The first word is lowercased and tested as a substring of Command. Command "addgold" matches
    /// input "add 5", and an empty input matches every command, since Split yields [""]. A Command
    /// with uppercase letters never matches.
    /// </summary>
    public bool IsMatch(string input)
    {
        string[] commandPart = input.Split(' ');

        if (commandPart.Length > 0)
            return Command.Contains(commandPart[0].ToLowerInvariant());

        return false;
    }

    public override string ToString()
    {
        // For CheatsCommand<int> named "gold" this gives "gold(Int32)".
        return Command.ToString() + "(" + string.Join(",", GetParameters().ToArray()) + ")";
    }

    public abstract void Exec(string input = null);


    /// <summary>
    /// bool is true only for exactly "1". int and float fall back to 0 when parsing fails, so "abc"
    /// gives 0. Any other type gives default(T).
    /// </summary>
    protected static T ParseParam<T>(string param)
    {
        Type t = typeof(T);
        if (t.Equals(typeof(bool)))
        {
            return (T)Convert.ChangeType(param == "1", typeof(T));
        }
        if (t.Equals(typeof(string)))
        {
            return (T)Convert.ChangeType(param, typeof(T));
        }
        if (t.Equals(typeof(int)))
        {
            int result = 0;
            return (T)Convert.ChangeType(int.TryParse(param, out result) ? result : 0, typeof(T));
        }
        if (t.Equals(typeof(float)))
        {
            float result = 0;
            return (T)Convert.ChangeType(float.TryParse(param, out result) ? result : 0, typeof(T));
        }
        return default(T);
    }

    protected static T GetParam<T>(string[] parameters, int index)
    {
        // A missing argument gives default(T); for "tp 10" with two int parameters, the second is
        // 0.
        if (parameters.Length <= index)
            return default(T);

        return ParseParam<T>(parameters[index]);
    }
}

public class CheatsCommand : CheatsCommandBase
{
    System.Action Action;

    public CheatsCommand(string command, System.Action action, string description = "") : base(command, description)
    {
        this.Action = action;
    }

    public override void Exec(string input = null)
    {
        // Takes no arguments, so the input is ignored.
        if (Action != null)
            Action();
    }
}

public class CheatsCommand<T1> : CheatsCommandBase
{
    System.Action<T1> Action;

    public CheatsCommand(string command, System.Action<T1> action, string description = "") : base(command, description)
    {
        this.Action = action;
    }

    public override List<string> GetParameters()
    {
        return new List<string>
                {
                    typeof(T1).Name
                };
    }

    public override void Exec(string input)
    {
        // Input must not be null. Index 0 is the command word, so arguments start at 1. Doubled
        // spaces shift them: "give  5" splits into ["give", "", "5"], so the parameter is parsed
        // from "" and becomes 0.
        string[] parameters = input.Split(' ');

        if (Action != null)
            Action(
                GetParam<T1>(parameters, 1)
                );
    }
}


public class CheatsCommand<T1, T2> : CheatsCommandBase
{
    System.Action<T1, T2> Action;

    public CheatsCommand(string command, System.Action<T1, T2> action, string description = "") : base(command, description)
    {
        this.Action = action;
    }

    public override List<string> GetParameters()
    {
        return new List<string>
                {
                    typeof(T1).Name,
                    typeof(T2).Name
                };
    }

    public override void Exec(string input)
    {
        // For "tp 10 20", T1 is parsed from "10" and T2 from "20"; extra words are ignored.
        string[] parameters = input.Split(' ');

        if (Action != null)
            Action(
                GetParam<T1>(parameters, 1),
                GetParam<T2>(parameters, 2)
                );
    }
}

public class CheatsCommand<T1, T2, T3> : CheatsCommandBase
{
    System.Action<T1, T2, T3> Action;

    public CheatsCommand(string command, System.Action<T1, T2, T3> action, string description = "") : base(command, description)
    {
        this.Action = action;
    }

    public override List<string> GetParameters()
    {
        return new List<string>
                {
                    typeof(T1).Name,
                    typeof(T2).Name,
                    typeof(T3).Name
                };
    }

    public override void Exec(string input)
    {
        // Arguments come from words 1 to 3, and missing ones take their type's default.
        string[] parameters = input.Split(' ');

        if (Action != null)
            Action(
                GetParam<T1>(parameters, 1),
                GetParam<T2>(parameters, 2),
                GetParam<T3>(parameters, 3)
                );
    }
}

public class CheatsCommand<T1, T2, T3, T4> : CheatsCommandBase
{
    System.Action<T1, T2, T3, T4> Action;

    public CheatsCommand(string command, System.Action<T1, T2, T3, T4> action, string description = "") : base(command, description)
    {
        this.Action = action;
    }

    public override List<string> GetParameters()
    {
        return new List<string>
                {
                    typeof(T1).Name,
                    typeof(T2).Name,
                    typeof(T3).Name,
                    typeof(T4).Name
                };
    }

    public override void Exec(string input)
    {
        // Arguments come from words 1 to 4, with the same defaults for missing words.
        string[] parameters = input.Split(' ');

        if (Action != null)
            Action(
                GetParam<T1>(parameters, 1),
                GetParam<T2>(parameters, 2),
                GetParam<T3>(parameters, 3),
                GetParam<T4>(parameters, 4)
                );
    }
}
