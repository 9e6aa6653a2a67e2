// Stand-in for the BestHTTP plug-in's HTTPMethods enum (the only BestHTTP name the game uses); see README.
// The requests themselves are sent by the game's APIModule through HttpClient.
namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get,
        Post,
        Put,
        Delete
    }
}
