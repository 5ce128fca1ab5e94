/*
 * Builds the ranking board from a fixed pool of 51 row objects. LoadRanking clears the board and
 * asks the cloud ranking service for friends or global users. Its callback queues a thread-pool
 * job that turns each user into a RankingItem, sorts by highest datapoints and sets readyToShow.
 * FixedUpdate sees that flag, hides the loading indicator, fills one pooled row per item and
 * re-enables both toggles. ClearRanking must run before a new load so row fetching restarts at
 * index 0.
 */
using Assets.Scripts.Core;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.MainMenu
{

    public class RankingProfileList : MonoBehaviour
    {
        /// <summary>
        /// These ids double as indexes into RankingMenu's toggle array and as values of
        /// lastRankingLoaded.
        /// </summary>
        public const int FRIENDS_RANKING_ID = 0;
        public const int GLOBAL_RANKING_ID = 1;

        /// <summary>
        /// Pairs a user with the player data decoded from that user's stored blob and with the
        /// pooled row that will show it. HighestDatapoints is copied out at construction and is the
        /// sort key.
        /// </summary>
        private class RankingItem
        {
            public long HighestDatapoints;
            public AlroniaUser Profile;
            public PlayerData Data;
            public GameObject RankingItemGO;
    
            public RankingItem(AlroniaUser profile, PlayerData data, GameObject rankingItem)
            {
                this.Profile = profile;
                this.HighestDatapoints = profile.HighestDatapoints;
                this.Data = data;
                this.RankingItemGO = rankingItem;
            }
        }

        public Transform ContentRect;
        public GameObject ItemPrefab;
        public GameObject LoadingIndicator;
        public Text LabelError;

        /// <summary>
        /// Alpha for a supply icon: full when its flag in EquippedSuppliesHighestDataPoints is set,
        /// faded to 0.3 otherwise.
        /// </summary>
        private const float SUPPLY_NOT_USED_ALPHA = 0.3f;
        private const float SUPPLY_USED_ALPHA = 1f;

        /// <summary>
        /// Indexes into PlayerData.EquippedSuppliesHighestDataPoints; LoadRankingProfileData maps
        /// each one to one icon.
        /// </summary>
        private const int SUPPLY_SHIELD = 0;
        private const int SUPPLY_TIMER = 1;
        private const int SUPPLY_ARMOR = 2;
        private const int SUPPLY_SHOOT = 3;
        private const int SUPPLY_CONTINUE = 4;
        private const int SUPPLY_STREAK = 5;

        /// <summary>
        /// The pool is built once and never grown. The own row on the global board also takes a
        /// slot from it.
        /// </summary>
        private const int MAX_COUNT_POOL = 51;
        

        /// <summary>
        /// Next pool slot to hand out; only ResetPool sets it back to 0.
        /// </summary>
        private int currentIndexPool = 0;
        /// <summary>
        /// Written by the thread-pool job and read in FixedUpdate, so the rows are filled on the
        /// next fixed step after the list is ready.
        /// </summary>
        private bool readyToShow = false;
        /// <summary>
        /// True for the global board, where the own row is drawn separately at the top and its copy
        /// inside the list must be hidden.
        /// </summary>
        private bool ignoreCurrentUser = false;

        private List<RankingItem> rankingItems = new List<RankingItem>();
        /// <summary>
        /// -1 until the first LoadRanking; RankingMenu.Open treats -1 like friends.
        /// </summary>
        private int lastRankingLoaded = -1;


        public int LastRankingLoaded
        {
            get
            {
                return this.lastRankingLoaded;
            }

            private set
            {
                this.lastRankingLoaded = value;
            }
        }

        private List<GameObject> poolRankingItems = new List<GameObject>();


        // Use this for initialization
        private void Start()
        {
            AwsCloudManager.Instance.GetRanking().Save();
            // Fetching one item forces all 51 rows to be instantiated up front. The slot taken
            // here is handed out again once ClearRanking resets the index.
            this.GetNextPoolItem();
        }

        private void FixedUpdate()
        {
            if (readyToShow)
            {
                Debug.Log("Show ranking");
                readyToShow = false;
                LoadingIndicator.SetActive(false);
                this.ShowRankingItems();
                // Loading disabled one toggle; both become usable again once the rows are on
                // screen.
                RankingMenu.Instance.ToggleButtons.Toggles[FRIENDS_RANKING_ID].interactable = true;
                RankingMenu.Instance.ToggleButtons.Toggles[GLOBAL_RANKING_ID].interactable = true;
            }

        }

        public void ItemSelected(RankingProfile item)
        {
            RankingMenu.Instance.Close();
            ProfileMenu.Instance.profile = item.Profile;
            ProfileMenu.Instance.Open();
        }


        public GameObject GetNextPoolItem()
        {
            if (poolRankingItems.Count == 0)
            {
                lock (poolRankingItems)
                {
                    // The count is checked again under the lock before the rows are instantiated.
                    if (poolRankingItems.Count == 0)
                    {
                        Debug.Log("Carregando pool");
                        List<GameObject> list = new List<GameObject>();
                        for (int i = 0; i < MAX_COUNT_POOL; i++)
                        {
                            GameObject newGo = GameObject.Instantiate(ItemPrefab);
                            newGo.SetActive(false);
                            // Rows are parented to ContentRect and stay inactive until
                            // LoadRankingProfileData shows them. The scale is reset to 1 after
                            // reparenting.
                            newGo.transform.SetParent(ContentRect);
                            newGo.transform.localScale = new Vector3(1f, 1f, 1f);
                            list.Add(newGo);

                        }
                        Debug.Log("Pool carregado");
                        this.poolRankingItems = list;
                    }
                }
            }

            Debug.Log("Get next pool object: "+ currentIndexPool);

            lock (poolRankingItems)
            {
                // The index grows by one per call and only ResetPool lowers it. So the 52nd fetch
                // since the last reset would read past the end of the list.
                GameObject go = poolRankingItems[currentIndexPool];
                currentIndexPool++;
                return go;
            }
        }


        public void ResetPool()
        {
            // Hides every row and clears its highlight, since a reused row may still carry the
            // own-row highlight from an earlier board.
            foreach (var go in poolRankingItems)
            {
                go.SetActive(false);
                RankingProfile rankingProfile = go.GetComponent<RankingProfile>();
                rankingProfile.DesactiveSelect();
            }

            this.currentIndexPool = 0;
        }

        public void LoadRanking(int rankingId)
        {

            // Reloads only when nothing is held or another board is requested. Example: calling
            // LoadRanking(0) twice returns at once the second time, because the first call added
            // the own row synchronously.
            if (rankingItems.Count == 0 || lastRankingLoaded != rankingId)
            {
                // Dropping the flag keeps a pending show from the previous board from being drawn
                // over this one.
                readyToShow = false;
                this.ClearRanking();

                lastRankingLoaded = rankingId;

                LabelError.gameObject.SetActive(false);
                LoadingIndicator.SetActive(true);

                // Both toggles are enabled first; the case below then disables the one for the
                // other board until loading ends.
                RankingMenu.Instance.ToggleButtons.Toggles[FRIENDS_RANKING_ID].interactable = true;
                RankingMenu.Instance.ToggleButtons.Toggles[GLOBAL_RANKING_ID].interactable = true;

                switch (rankingId)
                {
                    case GLOBAL_RANKING_ID:
                        Debug.Log("Carregando ranking global");
                        // The own row is handled apart from the list. Its rank comes from the
                        // service, and it is drawn at sibling 0 with the highlight, outside
                        // rankingItems. ShowRankingItems therefore starts the list at sibling 1.
                        AwsCloudManager.Instance.GetRanking().CalculateRankingPosition(GameManager.Instance.GetCurrentUser().HighestDatapoints, (int position, string error) =>
                       {
                           // Without a position the own row is left out.
                           if (error != null)
                           {
                               Debug.LogWarning(error);
                               return;
                           }
                           RankingItem rankingItem = this.CreateRankingItem(GameManager.Instance.GetCurrentUser());
                           LoadRankingProfileData(rankingItem, 0, position, true);
                       });
                        RankingMenu.Instance.ToggleButtons.Toggles[FRIENDS_RANKING_ID].interactable = false;
                        AwsCloudManager.Instance.GetRanking().LoadGlobalRanking((List<AlroniaUser> users, string error) =>
                        {
                            if (error == null)
                            {
                                if (users != null)
                                {
                                    ThreadPool.QueueUserWorkItem(new WaitCallback(delegate (object state)
                                    {
                                        foreach (AlroniaUser user in users)
                                        {
                                            this.AddRankingItem(user);
                                        }
                                        this.SortItems();
                                        // Tells ShowRankingItems to hide the own user's copy in
                                        // the list, since it is already shown at the top with the
                                        // service-computed position.
                                        this.ignoreCurrentUser = true;
                                        this.readyToShow = true;
                                    }));
                                }
                            }
                            else
                            {
                                LabelError.gameObject.SetActive(true);
                                LabelError.text = "It was not possible loaded the ranking, try again later";
                                Debug.LogWarning(error);

                                LoadingIndicator.SetActive(false);
                                // Only the friends toggle was disabled for this load, so only it
                                // is re-enabled. rankingItems is still empty, so choosing global
                                // again retries.
                                RankingMenu.Instance.ToggleButtons.Toggles[FRIENDS_RANKING_ID].interactable = true;
                            }
                        });
                        break;
                    case FRIENDS_RANKING_ID:
                        Debug.Log("Carregando ranking amigos");
                        RankingMenu.Instance.ToggleButtons.Toggles[GLOBAL_RANKING_ID].interactable = false;
                        // On the friends board the own user is part of the list itself, sorted
                        // with the friends and highlighted. That is why ignoreCurrentUser is false
                        // below.
                        RankingItem currentUserItem = this.AddRankingItem(GameManager.Instance.GetCurrentUser());
                        RankingProfile rankingProfile = currentUserItem.RankingItemGO.GetComponent<RankingProfile>();
                        rankingProfile.ActiveSelect();
                        AwsCloudManager.Instance.GetRanking().LoadFriendsRanking((List<AlroniaUser> friends, string error) =>
                        {
                            if (error == null)
                            {
                                if (friends != null)
                                {
                                    // Builds and sorts rankingItems away from the main thread; the
                                    // rows themselves are filled later by FixedUpdate.
                                    ThreadPool.QueueUserWorkItem(new WaitCallback(delegate (object state)
                                   {
                                       foreach (AlroniaUser user in friends)
                                       {
                                           this.AddRankingItem(user);
                                       }
                                       this.SortItems();
                                       this.ignoreCurrentUser = false;
                                       this.readyToShow = true;
                                   }));
                                }
                            }
                            else
                            {
                                LabelError.gameObject.SetActive(true);
                                LabelError.text = "It was not possible loaded the ranking, try again later";
                                Debug.LogWarning(error);

                                LoadingIndicator.SetActive(false);
                                RankingMenu.Instance.ToggleButtons.Toggles[GLOBAL_RANKING_ID].interactable = true;
                                // Forgets the own row, so choosing friends again retries the load.
                                rankingItems.Clear();
                            }

                        });
                        break;
                }
            }
        }

        /// <summary>
        /// Returns every pooled row and forgets the item list. RankingMenu also calls this when the
        /// friends board has no login.
        /// </summary>
        public void ClearRanking()
        {
            this.ResetPool();
            rankingItems.Clear();
        }

        /// <summary>
        /// Takes the next pooled row, so each added user uses one of the 51 slots.
        /// </summary>
        private RankingItem AddRankingItem(AlroniaUser profile)
        {
            Debug.Log("Add Ranking Item: " + profile.FirstName);

            RankingItem rank = this.CreateRankingItem(profile);

            rankingItems.Add(rank);
            return rank;
        }

        private RankingItem CreateRankingItem(AlroniaUser profile)
        {
            GameObject newGo = this.GetNextPoolItem();

            PlayerData playerData = new PlayerData();
            // Decodes the user's stored Data into a fresh PlayerData. That data supplies the
            // distance, supply flags and ship gear for the row.
            RankingSaveBuilder.Read(playerData, profile.Data);

            return new RankingItem(profile, playerData, newGo);
        }

        private void SetAlphaColor(Image image, float alpha)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
        }

        private void SortItems()
        {
            // LINQ's OrderByDescending is stable, so users with equal scores keep the order they
            // were added in. On the friends board the own row, added first, stays ahead of a tied
            // friend.
            this.rankingItems = rankingItems.OrderByDescending(o => o.HighestDatapoints).ToList();
        }

        private void ShowRankingItems()
        {
            string currentUser = GameManager.Instance.GetCurrentUser().User;
            int position = 1;
            // On the global board sibling 0 belongs to the own row, so list rows start at 1.
            int index = ignoreCurrentUser ? 1 : 0;

            foreach (var rank in this.rankingItems)
            {
                // Position still advances for the hidden copy, so ranks match list order. Example:
                // sorted [A 900, own 800, B 700] on the global board gives A sibling 1 rank 1; the
                // own copy is hidden and uses rank 2; B gets sibling 2 rank 3.
                if (ignoreCurrentUser && currentUser.Equals(rank.Profile.User))
                {
                    RankingProfile rankingProfile = rank.RankingItemGO.GetComponent<RankingProfile>();
                    rankingProfile.gameObject.SetActive(false);
                }
                else
                {
                    this.LoadRankingProfileData(rank, index, position, false);
                    index++;
                }
                position++;

            }
        }

        private void LoadRankingProfileData(RankingItem rankingItem, int indexInRankingList, int position, bool select)
        {
            RankingProfile rankingProfile = rankingItem.RankingItemGO.GetComponent<RankingProfile>();

            rankingProfile.gameObject.SetActive(true);
            rankingProfile.NameText.text = rankingItem.Profile.FirstName;
            // Moves the row to the given sibling slot under ContentRect, which fixes its order
            // among the pooled rows.
            rankingProfile.gameObject.transform.SetSiblingIndex(indexInRankingList);
            // The rank is printed as the number followed by the ordinal sign, e.g. 3 becomes "3º".
            rankingProfile.PositionText.text = position + "º";
            rankingProfile.DatapointsText.text = Convert.ToString(rankingItem.HighestDatapoints) + " datapoints";
            rankingProfile.DistanceText.text = LangProvider.GetText("L0043") + ": " + Convert.ToString(rankingItem.Data.LongerDistance);

            // Each icon is opaque when its flag is set and faded otherwise. Mind the pairing of
            // names: the propellent icon reads SUPPLY_TIMER and the insanity icon reads
            // SUPPLY_STREAK.
            this.SetAlphaColor(rankingProfile.WeaponSupplyImage, rankingItem.Data.EquippedSuppliesHighestDataPoints[SUPPLY_SHOOT] ? SUPPLY_USED_ALPHA : SUPPLY_NOT_USED_ALPHA);
            this.SetAlphaColor(rankingProfile.ArmorSupplyImage, rankingItem.Data.EquippedSuppliesHighestDataPoints[SUPPLY_ARMOR] ? SUPPLY_USED_ALPHA : SUPPLY_NOT_USED_ALPHA);
            this.SetAlphaColor(rankingProfile.ContinueSupplyImage, rankingItem.Data.EquippedSuppliesHighestDataPoints[SUPPLY_CONTINUE] ? SUPPLY_USED_ALPHA : SUPPLY_NOT_USED_ALPHA);
            this.SetAlphaColor(rankingProfile.ShieldSupplyImage, rankingItem.Data.EquippedSuppliesHighestDataPoints[SUPPLY_SHIELD] ? SUPPLY_USED_ALPHA : SUPPLY_NOT_USED_ALPHA);
            this.SetAlphaColor(rankingProfile.InsanitySupplyImage, rankingItem.Data.EquippedSuppliesHighestDataPoints[SUPPLY_STREAK] ? SUPPLY_USED_ALPHA : SUPPLY_NOT_USED_ALPHA);
            this.SetAlphaColor(rankingProfile.PropellentSupplyImage, rankingItem.Data.EquippedSuppliesHighestDataPoints[SUPPLY_TIMER] ? SUPPLY_USED_ALPHA : SUPPLY_NOT_USED_ALPHA);


            PlayerGearSpriteLoader gearSpriteLoader = rankingProfile.ShipObject.gameObject.GetComponent<PlayerGearSpriteLoader>();
            gearSpriteLoader.LoadData(rankingItem.Data);
            
            // Rows are reused across boards, so the owner list and profile are reassigned on every
            // fill.
            rankingProfile.RankingProfileList = this;
            rankingProfile.Profile = rankingItem.Profile;

            // Only the highlight is switched on here; clearing it is left to ResetPool.
            if (select)
            {
                rankingProfile.ActiveSelect();
            }
        }
    }
}
