using System;

/// <summary>
/// a source label with attributes
/// </summary>
struct MSILv2SourceLabel
{
    /// <summary>
    /// the name of the WS
    /// </summary>
    public string WorksheetName;

    /// <summary>
    /// the starting line
    /// </summary>
    public Int32 StartLine;

    /// <summary>
    /// the starting column
    /// </summary>
    public Int32 StartColumn;

    /// <summary>
    /// the ending line
    /// </summary>
    public Int32 EndLine;

    /// <summary>
    /// the ending column
    /// </summary>
    public Int32 EndColumn;

    /// <summary>
    /// convenience ctor for initialization
    /// </summary>
    public MSILv2SourceLabel(string worksheetName, Int32 startLine, Int32 startColumn, Int32 endLine, Int32 endColumn)
    {
        this.WorksheetName = worksheetName;
        this.StartLine = startLine;
        this.StartColumn = startColumn;
        this.EndLine = endLine;
        this.EndColumn = endColumn;
    }

    /// <summary>
    /// equality
    /// </summary>
    public static bool operator == (MSILv2SourceLabel sourceLabel1, MSILv2SourceLabel sourceLabel2)
    {
        // Labels are equal when all four positions match and the worksheet names are equal, with
        // null and "" treated as the same.
        bool bRes = false;
        // worksheet names: null and empty are treated as equal
        if ( (sourceLabel1.StartLine == sourceLabel2.StartLine)
          &&  (sourceLabel1.StartColumn == sourceLabel2.StartColumn)
          &&  (sourceLabel1.EndLine == sourceLabel2.EndLine)
          &&  (sourceLabel1.EndColumn == sourceLabel2.EndColumn)
          )
        {
              if (sourceLabel1.WorksheetName == sourceLabel2.WorksheetName)
              {
                  bRes = true;
              }
              else if (String.IsNullOrEmpty(sourceLabel1.WorksheetName) && String.IsNullOrEmpty(sourceLabel2.WorksheetName))
              {
                  // both at least empty
                  bRes = true;
              }
        }

        return bRes;
    }

    /// <summary>
    /// inequality
    /// </summary>
    public static bool operator != (MSILv2SourceLabel sourceLabel1, MSILv2SourceLabel sourceLabel2)
    {
        return ! (sourceLabel1 == sourceLabel2);
    }

    /// <summary>
    /// initialize all data
    /// </summary>
    public static MSILv2SourceLabel Empty;
};
