/*
 * Holds one entry of a playlist, with identity, order, duration and its control tree set by the
 * public constructor. Display settings, tags and parameters are filled later by three separate
 * setters. Tags and Parameters stay null until UpdateTags or UpdateParameters runs, so readers
 * must allow for null.
 */
using Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;

namespace Daldavex.Player.Domain.AggregateModels.Playlists;

public class Item
{
    /// <summary>
    /// Builds an instance with no arguments, leaving every property at its default: null strings
    /// and lists, zero numbers and false flags.
    /// </summary>
    protected Item ()
    {
    }

    public Item (int itemId, string playlistId, string description, int duration, int order, TemplateRoot controls, bool play, bool home, bool custom)
    {
        ItemId = itemId;
        PlaylistId = playlistId;
        Description = description;
        Duration = duration;
        Order = order;
        Controls = controls;
        Play = play;
        Home = home;
        Custom = custom;
    }

    public int ItemId { get; private set; }
    public string PlaylistId { get; private set; }
    public string Description { get; private set; }
    public int Duration { get; private set; }
    public int Order { get; private set; }
    public string BackgroundColor { get; private set; }
    public string Stretch { get; private set; }
    public int Volume { get; private set; }
    public bool Play { get; private set; }
    public bool Home { get; private set; }
    public int? CampaignId { get; private set; }
    public string Transition { get; private set; }
    public bool PlayByMovement { get; private set; }
    public bool Custom { get; private set; }
    public TemplateRoot Controls { get; private set; }
    public List<string> Tags { get; private set; }
    public List<Dictionary<string, string>> Parameters { get; private set; }

    /// <summary>
    /// Replaces all six display settings in one call, so a caller changing only one must pass the
    /// current values of the others. A null campaignId clears any campaign.
    /// </summary>
    public void Update (string backgroundColor, string stretch, int volume, int? campaignId, string transition, bool playByMovement)
    {
        BackgroundColor = backgroundColor;
        Stretch = stretch;
        Volume = volume;
        CampaignId = campaignId;
        Transition = transition;
        PlayByMovement = playByMovement;
    }

    public void UpdateTags (List<string> tags)
    {
        Tags = tags;
    }

    public void UpdateParameters (List<Dictionary<string, string>> parameters)
    {
        Parameters = parameters;
    }
}
