/*
 * Declares sets of named constants without behaviour; no member sets a value, so each takes its
 * zero-based position as its integer.
 */
using System.Text;

namespace QualeTor
{
    /// <summary>
    /// Inserting or reordering members shifts the values after them; for example, None is 2.
    /// </summary>
    public enum MenuActionType
    {
        PromoteItem,
        DemoteItem,
        None,
        EditProject,
        DeleteProject,
        AddProject,
        CopyProject,
        PasteProject,
        ExportProject,
        EditRule,
        DeleteRule,
        AddRule,
        InsertRule,
        CopyRule,
        PasteRule,
        EditHost,
        DeleteHost,
        AddHost,
        CopyHost,
        PasteHost,
        ManHost,
        EditExten,
        DeleteExten,
        AddExten,
        InsertExten,
        CopyExten,
        PasteExten,
        Config,
        About
    }

    public enum AddRuleType
    {
        URL,
        File,
    }
    public enum ConfigKeyType
    {
        MinName,
        FormatName,
        Encoder
    }
    /// <summary>
    /// Unlike the public enums, this and the next two are internal to the assembly.
    /// </summary>
    enum FilterShow
    {
        HIDE,
        HIGHLIGHT,
        DISCARD
    }
    enum FilterMatch
    {
        MATCH,
        NOMATCH
    }
    enum FilterAnd
    {
        OR,
        AND
    }

    public enum LevelRelationType
    {
        ResponseRule,
        OverrideHost,
        Extension,
        Project
    }

    /// <summary>
    /// None is zero, so an unset DDType reads as None.
    /// </summary>
    public enum DDType
    {
        None,
        DDProject,
        DDRule,
        DDHost,
        DDExten
    }
}
