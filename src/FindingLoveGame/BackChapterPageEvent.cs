/*
 * An empty event type that carries no data; being sent is the whole message.
 */
using UnityEngine;

namespace FindingLoveGame
{
    public class BackChapterPageEvent
    {
        
    }
}
