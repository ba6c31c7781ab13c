/*
 * Keeps the user's bank offers (ProposalData items in User.Proposals) in step with the server's
 * bank events and tells listeners through Changed and ShowProposal. Added merges new offers,
 * Changed replaces the whole list; both skip ids already present, register non-Gold offers with
 * the shared BaseManager timers and then reorder the list with SortProposals. When an offer's
 * timer fires, TimeDoneHandler marks it invalid, drops it and raises Changed. A separate product
 * list from the server replaces User.BankProduct as a whole.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using SimpleJson;

using T = System.Int32;

    public class BankManager : BaseManager
    {
        
        public DateTime NextOffersRefresh = DateTime.MinValue;
        public static int TimeToRefreshAvailable = 300;

        public event EmptyHandler Changed;
        public event ParameterHandler<ProposalData> ShowProposal;
        

        /// <summary>
        /// Subscribes to server bank events and to the static TimerDone delegate shared by all
        /// managers; nothing in this class unsubscribes, so each BankManager built adds another
        /// handler.
        /// </summary>
        public BankManager()
        {
            CoreBase.Server.Bank.Added += AddedHandler;
            CoreBase.Server.Bank.Changed += ChangedHandler;
            CoreBase.Server.Bank.ShowProposal += ShowProposalHandler;
            CoreBase.Server.Bank.ProductList += ProductListHandler;
            TimerDone += TimeDoneHandler;
        }

        public void RefreshOffers()
        {
            CoreBase.Server.Bank.RefreshOffers();
        }


        /// <summary>
        /// Emits one {"id","v"} object per sorted offer, in sorted order, with v=1 when its
        /// ProposalId appears in visibleOffers and 0 otherwise; e.g. sorted ids [7,3] with visible
        /// [3] give [{"id":7,"v":0},{"id":3,"v":1}]. A null sortedOffers gives an empty array;
        /// visibleOffers must be non-null whenever sortedOffers has items.
        /// </summary>
        public SimpleJson.JSONArray InitOffersArray(List<int> visibleOffers, List<ProposalData> sortedOffers)
        {
            SimpleJson.JSONArray ja = new SimpleJson.JSONArray();
            if (sortedOffers != null)
            {
                for (int i = 0; i < sortedOffers.Count; i++)
                {
                    int pid = sortedOffers[i].ProposalId;
                    int v = 0;
                    for (int j = 0; j < visibleOffers.Count; j++)
                    {
                        if (visibleOffers[j] == sortedOffers[i].ProposalId)
                        {
                            v = 1;
                            break;
                        }
                    }

                    SimpleJson.JSONClass jc = new SimpleJson.JSONClass();
                    jc["id"] = pid;
                    jc["v"] = v;
                    ja.Add(jc);
                }
            }
            return ja;
        }

        /// <summary>
        /// Linear scan of the current offers by ProposalId; the handlers call it before each add,
        /// so an id repeated inside one batch is also rejected.
        /// </summary>
        private bool CheckIfOfferExists(int offerId)
        {
            for (int i = 0; i < CoreBase.Game.User.Proposals.Count; i++)
            {
                if (CoreBase.Game.User.Proposals[i].ProposalId == offerId)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds Proposals in a fixed group order: Special, ExclusivePrice, ExpPack, Hero, Gold.
        /// The first three groups are shuffled, and the last two are sorted by Proposal in
        /// descending order. Offers of any other type follow last, in their original order.
        /// </summary>
        private void SortProposals()
        {
            List<ProposalData> offers = CoreBase.Game.User.Proposals;

	        List<ProposalData> salesList = new List<ProposalData>();
            List<ProposalData> limitedSalesList = new List<ProposalData>();
	        List<ProposalData> packList = new List<ProposalData>();
            List<ProposalData> possibilitiesList = new List<ProposalData>();
            List<ProposalData> heroesList = new List<ProposalData>();
            List<ProposalData> otherList = new List<ProposalData>();

            for (int i = 0; i < offers.Count; i++)
	        {
                if (offers[i].Type == ProposalType.Special)
		        {
                    salesList.Add(offers[i]);
		        }
                else if (offers[i].Type == ProposalType.ExclusivePrice)
                {
                    limitedSalesList.Add(offers[i]);
                }
                else if (offers[i].Type == ProposalType.ExpPack)
		        {
                    packList.Add(offers[i]);
		        }
                else if (offers[i].Type == ProposalType.Hero)
                {
                    possibilitiesList.Add(offers[i]);
                }
                else if (offers[i].Type == ProposalType.Gold)
		        {
                    heroesList.Add(offers[i]);
                }
                else
                {
                    otherList.Add(offers[i]);
		        }
	        }

	        ShuffleList(salesList);
            ShuffleList(limitedSalesList);
            ShuffleList(packList);

            possibilitiesList.Sort((x,y) =>
            {
                return y.Proposal.CompareTo(x.Proposal);
            });

            heroesList.Sort((x ,y) =>
            {
                return y.Proposal.CompareTo(x.Proposal);
            });

	        CoreBase.Game.User.Proposals.Clear();  
            CoreBase.Game.User.Proposals.AddRange(salesList);
            CoreBase.Game.User.Proposals.AddRange(limitedSalesList);
	        CoreBase.Game.User.Proposals.AddRange(packList);  
            CoreBase.Game.User.Proposals.AddRange(possibilitiesList);
            CoreBase.Game.User.Proposals.AddRange(heroesList);
            CoreBase.Game.User.Proposals.AddRange(otherList);
        }

        /// <summary>
        /// Swaps each position in place with a randomly chosen index anywhere in the list, using a
        /// new System.Random per call.
        /// </summary>
        private void ShuffleList(IList<ProposalData> list)
	    {
		    System.Random random = new System.Random();

		    for (int i = 0; i < list.Count; i++)
		    {
                ProposalData temp = list[i];
			    int randomIndex = random.Next(0, list.Count);
                ProposalData tempRand = list[randomIndex];
			    list[i] = tempRand;
                list[randomIndex] = temp;
		    }
	    }

        /// <summary>
        /// Appends without clearing, so offers already listed keep their timers; on a duplicate id
        /// the existing item stays and the new one is dropped.
        /// </summary>
        private void AddedHandler(BankEventData data)
        {
            for (int i = 0; i < data.Proposals.Count; i++)
            {
                ProposalData item = data.Proposals[i];

                if (CheckIfOfferExists(item.ProposalId))
                {
                    CoreBase.LogWarning("Offer " + item.ProposalId + " already exists!");
                    continue;
                }

                CoreBase.Game.User.Proposals.Add(item);

                // Gold offers get no timer, so they never expire through TimeDoneHandler and leave
                // only when ChangedHandler replaces the list.
                if (item.Type != ProposalType.Gold)
                {
                    AddTimer(item);
                }
            }
            // Sorting runs once after the whole batch, so the group order covers old and new
            // offers together.
            SortProposals();
            if (Changed != null)
            {
                Changed();
            }
        }

        private void ChangedHandler(BankEventData data)
        {
            CoreBase.LogVerbose("BankManager.ChangedHandler: {0} -> {1}", CoreBase.Game.User.Proposals.Count, data.Proposals.Count);
            // User is BaseManager's shortcut to CoreBase.Game.User, so this is the same list. Old
            // items are marked invalid and their timers removed before the clear; otherwise they
            // would stay in the static timer list and could still fire TimerDone for offers no
            // longer listed.
            for (int i = 0; i < User.Proposals.Count; i++)
            {
                ProposalData item = User.Proposals[i];
                item.IsValid = false;
                RemoveTimer(item);
            }
            User.Proposals.Clear();

            for (int i = 0; i < data.Proposals.Count; i++)
            {
                ProposalData item = data.Proposals[i];
                if (CoreBase.Params.IsDebugVerbose)
                    CoreBase.LogVerbose("BankManager.ChangedHandler.NewProposal: pid={3}, productId={4}, type={0}, money={1}, additionalMoney={2}, remainingTime={5}", item.Type, item.Money, item.AdditionalMoney, item.ProposalId, item.ProductId, item.RemainingTime);
                // After the clear this only catches ids repeated within the incoming batch; the
                // first copy wins.
                if (CheckIfOfferExists(item.ProposalId))
                {
                    CoreBase.LogWarning("Offer " + item.ProposalId + " already exists!");
                    continue;
                }
                CoreBase.Game.User.Proposals.Add(item);
                if (item.Type != ProposalType.Gold)
                {
                    AddTimer(item);
                }
            }
            SortProposals();
            if (Changed != null)
            {
                Changed();
            }
        }

        /// <summary>
        /// Raises ShowProposal for the first offer with the given id; an id not in the list does
        /// nothing.
        /// </summary>
        private void ShowProposalHandler(int proposalId)
        {
            for (int i = 0; i < CoreBase.Game.User.Proposals.Count; i++)
            {
                if (CoreBase.Game.User.Proposals[i].ProposalId != proposalId)
                    continue;
                if (ShowProposal != null)
                {
                    ShowProposal(CoreBase.Game.User.Proposals[i]);
                }
                break;
            }
        }

        private void ProductListHandler(Data.BankProductEventData data)
        {
            CoreBase.Game.User.BankProduct.Clear();
            for (var i = 0; i < data.Products.Count; ++i)
            {
                CoreBase.Game.User.BankProduct.Add(data.Products[i]);
            }
        }

        private void TimeDoneHandler(TimerData data)
        {
            // TimerDone is shared by every manager, so timers that are not ProposalData come from
            // other managers and are ignored here.
            ProposalData item = data as ProposalData;
            if (item == null) return;
            CoreBase.LogVerbose("BankManager.TimeDoneHandler: pid={3}, productId={4}, type={0}, money={1}, additionalMoney={2}, remainingTime={5}", item.Type, item.Money, item.AdditionalMoney, item.ProposalId, item.ProductId, item.RemainingTime);
            // Marks the item invalid, removes it from the offers and from the timer list, and does
            // not re-sort, since removing one item keeps the order of the rest.
            item.IsValid = false;
            CoreBase.Game.User.Proposals.Remove(item);
            RemoveTimer(item);
            if (Changed != null)
            {
                Changed();
            }
        }

    }
