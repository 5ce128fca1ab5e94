/*
 * Fills the longest-distance screen with friends' records. LoadUsers asks the social network for
 * the friend list, then asks the cloud database for each friend's profile. Start turns each
 * profile's saved data into a PlayerData on a thread-pool worker. FixedUpdate then passes one
 * result per physics step to lineRender. The queue is the only state shared by the workers and
 * Unity's main thread, so both sides use it only under its lock.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Core.Social;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.Utils;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.Events;

namespace Assets.Scripts.GUI
{
    public class HighestDistanceLineLoader : UnityEngine.MonoBehaviour
    {

        /// <summary>
        /// Classe responsável pela parte visual da tela de distancias mais longas
        /// </summary>
        public HighestDistanceLineRender lineRender;

        /// <summary>
        /// Thread-pool workers fill this queue and FixedUpdate drains it; every access is inside a
        /// lock on the queue itself.
        /// </summary>
        private Queue<PlayerData> userLineRenderQueue = new Queue<PlayerData>();

        private void Start()
        {
            // Carrega os usuários e chama o método de renderização para cada usuário
            LoadUsers((user, error) =>
            {
                // LoadUsers already drops failed profile loads. Here a friend-list error, or a
                // profile with no saved data, is ignored, so that friend gets no line.
                if (error != null || user == null || user.Data == null)
                {
                    return;
                }
                else
                {
                    // Parsing runs on a worker thread; the queue carries the result back to the
                    // main thread.
                    ThreadPool.QueueUserWorkItem(a =>
                    {
                        PlayerData playerData = new PlayerData();
                        RankingSaveBuilder.Read(playerData, user.Data);
                        playerData.Nickname = user.FirstName;
                        lock (userLineRenderQueue)
                        {
                            userLineRenderQueue.Enqueue(playerData);
                        }
                    });
                }
            });
        }

        void FixedUpdate()
        {
            lock (userLineRenderQueue)
            {
                if (userLineRenderQueue.Count > 0)
                {
                    PlayerData item = userLineRenderQueue.Dequeue();
                    lineRender.RenderNewLine(item.LongerDistance.GetValue(), item.Nickname);
                }
            }
        }

        public void LoadUsers(UnityAction<AlroniaUser, string> onUserLoad)
        {
            AwsDatabaseManager.Callback<AlroniaUser> callbackFriend = (friend, error) =>
            {
                if (error != null)
                {
                    return;
                }
                onUserLoad(friend, null);
            };

            FacebookSocialNetwork.Instance.LoadFriends(result =>
            {
                if (result.Error != null)
                {
                    onUserLoad(null, result.Error);
                    return;
                }
                foreach (var friend in result.Friends)
                {
                    AwsCloudManager.Instance.GetDatabase()
                        .LoadProfileByFacebook(friend.Id, callbackFriend);
                }
            });
        }
    }
}
