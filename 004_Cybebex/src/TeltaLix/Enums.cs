/*
 * Defines enumerations for diversion presets, views, map session types, search filters, server
 * providers, and web client commands and callbacks, plus an XML-serialization choice type.
 */
using System.Xml.Serialization;

namespace TeltaLix
{
    /// <summary>
    /// Starts at 1, as do TimeDiversionPresets, MViews and both WebClientCommand enums, so a
    /// default value of 0 matches no named member.
    /// </summary>
    public enum DateDiversionPresets
    {
        BackTomorrow = 1,
        BackNextWeek = 2,
        BackInTwoWeeks = 3,
        BackInThreeWeeks = 4,
        Tillsvidare = 5,
        Custom = 6,
    }

    [XmlType(IncludeInSchema = false)]
    public enum ItemsChoiceType
    {
        key = 0,
        @string = 1,
    }

    public enum MViews
    {
        LoneWorkerMain = 1,
        LoneWorkerSession = 2,
    }

    /// <summary>
    /// Starts at 0, so an unset field means Collegues.
    /// </summary>
    public enum MapboxSessionType
    {
        Collegues = 0,
        Session = 1,
        OnlyMe = 2,
        OnlyMeSession = 3,
        OnlyCollegue = 4,
        SyvoniaLarm = 5,
    }

    public enum SearchFilter
    {
        Favourites = 0,
        Department = 1,
        All = 2,
        IcdGroupSeatch = 3,
    }

    public enum ServerProvider
    {
        None = 0,
        MCB = 1,
        Valbevo = 2,
        Aitis = 3,
    }

    public enum TimeDiversionPresets
    {
        BackTomorrow = 1,
        BackinThirtyMinutes = 2,
        BackinOneHour = 3,
        BackinTwoHours = 4,
        BackinThreeHours = 5,
        Tillsvidare = 6,
        Custom = 7,
    }

    public enum WebClientCommand
    {
        SendChatt = 1,
        GetChatMessages = 2,
    }

    public enum WebClientCommandCallBacks
    {
        MyUserStatus = 1,
        CollegueUserStatus = 2,
    }
}
