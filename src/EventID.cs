/// <summary>
/// String keys for EventDispatcher events; the dispatcher matches them by value, so two constants
/// with equal text would share handlers.
/// </summary>
public class EventID {
    public const string SpottedByNeighbor = "spotted_by_neighbor";
    public const string PlayerCatched = "player_catched";
    public const string LostPlayer = "lost_player";
    public const string StartFadeOut = "start_fade_out";
    public const string StartFadeIn = "start_fade_in";
    public const string NeighborStopSound = "neighbor_stop_sound";
    public const string PlayerInWardrobe = "neighbor_in_wordrobe";
}
