/*
 * Builds and sends the client's request packets, and runs the receive loop and the delayed-event
 * timer for the same connection. Each request method starts a little-endian ByteArray with a
 * 2-byte message type from BuildBA, appends its fields in wire order (strings as UTF-8 plus a zero
 * byte through writeString), and passes it to SendMsg, which serialises sends with sendMutex and
 * frames the bytes with InterFrame.EncodeRequest. processRecv polls the socket, reads a header and
 * then a body, and hands the decoded reply to ParseMsg. processDelayTimer applies queued injury
 * and death entries to mMap.mGhosts once their time has passed, while UseSkill and SlowWalk share
 * a timestamp that holds movement back.
 */
using System;
using System.Net.Sockets;
using System.Timers;
using System.Collections.Generic;
namespace InterMsg
{
	public partial class InterClient
	{
        /// <summary>
        /// Wire order is target name, message text, then pos. The text is cut to 511 UTF-16
        /// characters, not bytes, so the UTF-8 form of non-ASCII text can be longer than 511 bytes.
        /// For example, a 600-character message goes out as its first 511 characters.
        /// </summary>
        public void PrivateChat(string target, string msg, int pos)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_PRIVATE_CHAT); writeString(ba, target);
            if (msg.Length > 511) msg = msg.Substring(0, 511);
            writeString(ba, msg); ba.writeInt(pos); SendMsg(ba);
        }

        /// <summary>
        /// Same layout as PrivateChat without the target: the text is cut to its first 511
        /// characters, then pos follows the string's zero terminator.
        /// </summary>
        public void WorldChat(string msg, int pos)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_WORLD_CHAT);
            if (msg.Length > 511) msg = msg.Substring(0, 511);
            writeString(ba, msg); ba.writeInt(pos); SendMsg(ba);
        }

        /// <summary>
        /// Horn messages have a lower limit than the other chat kinds. Text is cut to its first 256
        /// characters before it is written, then pos follows.
        /// </summary>
        public void HornChat(string msg, int pos)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_HORN_CHAT);
            if (msg.Length > 256) msg = msg.Substring(0, 256);
            writeString(ba, msg); ba.writeInt(pos); SendMsg(ba);
        }

        public void VcoinShopList(int shop_id, int flags)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_VCOIN_SHOP_LIST);
            ba.writeInt(shop_id);
            ba.writeInt(flags);
            SendMsg(ba);
        }

        /// <summary>
        /// Same 511-character cut and text-then-pos layout as WorldChat, sent under the guild chat
        /// type.
        /// </summary>
        public void GuildChat(string msg, int pos)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_GUILD_CHAT); if (msg.Length > 511) msg = msg.Substring(0, 511);
            writeString(ba, msg); ba.writeInt(pos); SendMsg(ba);
        }

        public void GetChartInfo(int chart_type, int page)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_GET_CHART_INFO);
            ba.writeInt(chart_type);
            ba.writeInt(page);
            SendMsg(ba);
        }

        /// <summary>
        /// The message type is passed as a literal number rather than a MessageType member, and the
        /// packet has no body past the 2-byte type.
        /// </summary>
        public void GroupDisband()
        {
            ByteArray ba = BuildBA(14465); SendMsg(ba);
        }

        public void TradeInvite(string target_player_name)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_TRADE_INVITE);
            writeString(ba, target_player_name);
            SendMsg(ba);
        }

        public void AddDepotSlot(int num)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_ADD_DEPOT_SLOT);
            ba.writeInt(num);
            SendMsg(ba);
        }

        public void FreshGift()
        {
            ByteArray ba = BuildBA((int)MessageType.CM_FRESH_GIFT);
            SendMsg(ba);
        }

        public void AgreeTradeInvite(string inviter)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_AGREE_TRADE_INVITE);
            writeString(ba, inviter);
            SendMsg(ba);
        }

        /// <summary>
        /// Fields go out as item id, zero-terminated name, then force.
        /// </summary>
        public void GetItemDesp(int item_id, string item_name, int force)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_GET_ITEM_DESP);
            ba.writeInt(item_id);
            writeString(ba, item_name);
            ba.writeInt(force);
            SendMsg(ba);
        }

        /// <summary>
        /// Convenience overload that sends force as 0.
        /// </summary>
        public void GetItemDesp(int item_id, string item_name)
        {
            GetItemDesp(item_id, item_name, 0);
        }

        public void CloseTrade()
        {
            ByteArray ba = BuildBA((int)MessageType.CM_CLOSE_TRADE);
            SendMsg(ba);
        }

        public void TradeAddGameMoney(int val)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_TRADE_ADD_GAME_MONEY);
            ba.writeInt(val);
            SendMsg(ba);
        }

        public void TradeAddVcoin(int val)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_TRADE_ADD_VCOIN);
            ba.writeInt(val);
            SendMsg(ba);
        }

        public void TradeSubmit()
        {
            ByteArray ba = BuildBA((int)MessageType.CM_TRADE_SUBMIT);
            SendMsg(ba);
        }

        public void TradeAddItem(int pos, int type_id)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_TRADE_ADD_ITEM);
            ba.writeInt(pos);
            ba.writeInt(type_id);
            SendMsg(ba);
        }

        public void Turn(int dir)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_TURN);
            ba.writeInt(dir);
            SendMsg(ba);
        }

        /// <summary>
        /// Sends a body-less packet whose type is a literal number. processDelayTimer also calls
        /// this after it applies an injury entry, so every processed injury sends one of these
        /// packets.
        /// </summary>
        public void freshHPMP()
        {
            ByteArray ba = BuildBA(12928); SendMsg(ba);
        }

        /// <summary>
        /// Builds its header by hand instead of calling BuildBA, with the same little-endian 2-byte
        /// type. mMoveStep is raised first, so the packet carries the new count: from 7, the packet
        /// holds 8. Payload order is y before x, then the current time, direction and step.
        /// </summary>
        public void Walk(int dir, int newx, int newy)
        {
            mMoveStep++;

            ByteArray ba = new ByteArray();
            ba.endian = Endian.LITTLE_ENDIAN;
            ba.writeShort((int)MessageType.CM_WALK);
            ba.writeInt(newy);
            ba.writeInt(newx);
            // getcurtime() is written unsigned, so the server receives the client clock at the
            // moment the packet is built.
            ba.writeUnsignedInt(getcurtime());
            ba.writeInt(dir);
            ba.writeInt(mMoveStep);
            SendMsg(ba);
        }

        /// <summary>
        /// Refuses to send if getcurtime() is less than 300 after Time_YeManChongZhuang, which
        /// UseSkill sets when skill 105 is used. For example, skill 105 at time 10000 blocks
        /// SlowWalk until time 10300, and a call at 10250 returns without sending or changing any
        /// counter.
        /// </summary>
        public void SlowWalk(int dir, int newx, int newy)
        {
            if (getcurtime() - Time_YeManChongZhuang < 300)
            {
                return;
            }

            // The step counter is shared with Walk and Run. mRunTag keeps the step number of the
            // latest slow walk.
            mMoveStep++;
            mRunTag = mMoveStep;

            ByteArray ba = new ByteArray();
            ba.endian = Endian.LITTLE_ENDIAN;
            ba.writeShort((int)MessageType.CM_SLOW_WALK);
            ba.writeInt(newy);
            ba.writeInt(newx);
            ba.writeUnsignedInt(getcurtime());
            ba.writeInt(dir);
            ba.writeInt(mMoveStep);
            SendMsg(ba);
        }

        /// <summary>
        /// Shares mMoveStep with Walk and SlowWalk but orders the payload differently: step,
        /// direction, y, x, then time, with time last rather than third.
        /// </summary>
        public void Run(int dir, int newx, int newy)
        {
            mMoveStep++;

            ByteArray ba = new ByteArray();
            ba.endian = Endian.LITTLE_ENDIAN;
            ba.writeShort((int)MessageType.CM_RUN);
            ba.writeInt(mMoveStep);
            ba.writeInt(dir);
            ba.writeInt(newy);
            ba.writeInt(newx);
            ba.writeUnsignedInt(getcurtime());
            SendMsg(ba);
        }

        /// <summary>
        /// The optional arguments are still written every time, so a call that gives only map and
        /// coordinates sends level 1, an empty name (just its zero terminator) and type 0.
        /// </summary>
        public void Fly(string maptag, int newx, int newy, int level = 1, string npcname = "", int type = 0)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_FLY);
            writeString(ba, maptag);
            ba.writeInt(newx);
            ba.writeInt(newy);
            ba.writeInt(level);
            writeString(ba, npcname);
            ba.writeInt(type);
            SendMsg(ba);
        }

        /// <summary>
        /// Client-side throttle per skill type. Skill 0 is sent as 100, and skill 105 also stamps
        /// Time_YeManChongZhuang, which holds back SlowWalk for 300 time units. The stamp is taken
        /// before the throttle check, so it is updated even when the skill packet itself is
        /// dropped.
        /// </summary>
        public void UseSkill(int skill_type, int paramX, int paramY, uint paramID, int auto = 0)
        {
            if (skill_type == 0)
            {
                skill_type = 100;
            }

            if (skill_type == 105)
            {
                Time_YeManChongZhuang = getcurtime();
            }

            // A repeat of the same skill type is dropped if it comes within 600 of the previous
            // send for skills that InterSkill.IsNearSkill reports true, or within 1000 for any
            // other skill. For example, skill 100 sent at 5000 and requested again at 5700 goes
            // out if it is a near skill and is dropped otherwise.
            if (mSkillTimeRecord.ContainsKey(skill_type))
            {
                if (InterSkill.IsNearSkill(skill_type))
                {
                    if (getcurtime() - mSkillTimeRecord[skill_type] < 600)
                        return;
                }
                else
                    if (getcurtime() - mSkillTimeRecord[skill_type] < 1000)
                        return;
            }
            // The time is recorded only when a packet is actually sent, so dropped calls don't
            // push the next allowed time further out.
            mSkillTimeRecord[skill_type] = getcurtime();
            // mSkillSendTag numbers every skill packet that is sent and goes out after the target
            // id, before the time and auto flag.
            mSkillSendTag++;
            ByteArray ba = BuildBA((int)MessageType.CM_USE_SKILL);
            ba.writeInt(skill_type); ba.writeInt(paramX); ba.writeInt(paramY);
            ba.writeUnsignedInt(paramID); ba.writeInt(mSkillSendTag);
            ba.writeUnsignedInt(getcurtime()); ba.writeInt(auto); SendMsg(ba);
        }

        public void CollectPlant(uint paramID)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_COLLECT_PLANT);
            ba.writeUnsignedInt(paramID);
            SendMsg(ba);
        }

        public void NpcTalk(int npcid, string param)
        {
            // The npc id arrives as an int but is written as an unsigned 32-bit value, so its bit
            // pattern is kept.
            ByteArray ba = BuildBA((int)MessageType.CM_NPC_TALK); ba.writeUnsignedInt((uint)npcid);
            writeString(ba, param); SendMsg(ba);
        }

        public void IconTalk(string npcname, string map, string param)
        {
            // Three zero-terminated strings in the order npc name, map, param.
            ByteArray ba = BuildBA((int)MessageType.CM_ICON_TALK); writeString(ba, npcname);
            writeString(ba, map); writeString(ba, param); SendMsg(ba);
        }

        public void LeaveGuild()
        {
            ByteArray ba = BuildBA((int)MessageType.CM_LEAVE_GUILD);
            SendMsg(ba);
        }

        public void ItemTalk(int item_id, int seed, string param)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_ITEM_TALK);
            ba.writeInt(item_id); ba.writeInt(seed); writeString(ba, param); SendMsg(ba);
        }


        public void NpcShop(uint npcid, int page)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_NPC_SHOP); ba.writeUnsignedInt(npcid);
            ba.writeInt(page); SendMsg(ba);
        }

        /// <summary>
        /// Fields follow the parameter order: npc id, page, pos, good id, type id, count.
        /// </summary>
        public void NpcBuy(uint npcid, int page, int pos, int good_id, int type_id, int num)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_NPC_BUY); ba.writeUnsignedInt(npcid);
            ba.writeInt(page); ba.writeInt(pos); ba.writeInt(good_id);
            ba.writeInt(type_id); ba.writeInt(num); SendMsg(ba);
        }

        /// <summary>
        /// Clears the cached equipment and item data for the inspected player before the request
        /// goes out, so data from an older reply isn't shown next to the new one. Entry 0 of
        /// mTargetEquipWindow is cleared if it exists.
        /// </summary>
        public void InfoPlayer(string player_name)
        {
            if (mTargetEquipWindow.ContainsKey(0))
                mTargetEquipWindow[0].Clear();
            // mMap.mMiniGhosts is locked while it is walked, so other code that takes the same
            // lock can't change it during the loop.
            System.Threading.Monitor.Enter(mMap.mMiniGhosts);
            try
            {
                foreach (object key in mMap.mMiniGhosts.Keys)
                {
                    InterGhost g = (InterGhost)mMap.mMiniGhosts[(uint)key];
                    // A ghost is cleared if its name matches the requested name or if its key is
                    // 0, so the entry under key 0 is reset on every call whatever name is asked
                    // for.
                    if (g.mName == player_name || (uint)key == 0)
                    {
                        g.mInfoItems.Clear();
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(mMap.mMiniGhosts);
            }
            {
                // The request is built and sent only after the lock has been released.
                ByteArray ba = BuildBA((int)MessageType.CM_INFO_PLAYER);
                writeString(ba, player_name);
                SendMsg(ba);
            }
        }

        public void NpcRepair(uint npcid, int pos, int type_id, int flags)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_NPC_REPAIR); ba.writeUnsignedInt(npcid);
            ba.writeInt(pos); ba.writeInt(type_id); ba.writeInt(flags); SendMsg(ba);
        }

        public void PickUp(uint itemid)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_PICK_UP); ba.writeUnsignedInt(itemid); SendMsg(ba);
        }

        public void UpdateChinaLimit(string id, string name, int type)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_UPDATE_CHINA_LIMIT);
            writeString(ba, id);
            writeString(ba, name);
            ba.writeInt(type);
            SendMsg(ba);
        }

        public void EquipPrayerUpgrade(int posEquip, int type)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_EQUIP_PRAYER_UPGRADE);
            ba.writeInt(posEquip);
            ba.writeInt(type);
            SendMsg(ba);
        }

        public void SwithSlaveAIMode()
        {
            // Body-less packet with a literal message type number.
            ByteArray ba = BuildBA(13184);
            SendMsg(ba);
        }

        public void GroupChat(string msg, int pos)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_GROUP_CHAT); if (msg.Length > 511) msg = msg.Substring(0, 511);
            writeString(ba, msg); ba.writeInt(pos); SendMsg(ba);
        }

        /// <summary>
        /// use_count defaults to 1. mUseItemSendTag is raised before it is written, so each use
        /// packet carries a number one higher than the last, written after the count.
        /// </summary>
        public void BagUseItem(int position, int type_id, int use_count = 1)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_BAG_USE_ITEM);
            ba.writeInt(position);
            ba.writeInt(type_id);
            ba.writeInt(use_count);
            mUseItemSendTag++;
            ba.writeInt(mUseItemSendTag);
            SendMsg(ba);
        }

        public void SortItem(int flags)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_SORT_ITEM);
            ba.writeInt(flags);
            SendMsg(ba);
        }

        public void UpgradeEquip(int posEquip, int fupos, int typeid)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_UPGRADE_EQUIP);
            ba.writeInt(posEquip);
            ba.writeInt(fupos);
            ba.writeInt(typeid);
            SendMsg(ba);
        }

        /// <summary>
        /// Seven ints in parameter order: four gem positions, the centre position, the item
        /// position and the auto-buy flag.
        /// </summary>
        public void DoGemStoneFusion(int gemPosOne, int gemPosTwo, int gemPosThree, int gemPosFour, int gemPosCenter, int gemPosProbItem, int autoBuyProb)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_GEM_FUSION);
            ba.writeInt(gemPosOne);
            ba.writeInt(gemPosTwo);
            ba.writeInt(gemPosThree);
            ba.writeInt(gemPosFour);
            ba.writeInt(gemPosCenter);
            ba.writeInt(gemPosProbItem);
            ba.writeInt(autoBuyProb);
            SendMsg(ba);
        }

        /// <summary>
        /// Four stone positions followed by the equipment position.
        /// </summary>
        public void DoGemStoneInlay(int stone1pos, int stone2pos, int stone3pos, int stone4pos, int equiptPos)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_GEM_INLAY);
            ba.writeInt(stone1pos);
            ba.writeInt(stone2pos);
            ba.writeInt(stone3pos);
            ba.writeInt(stone4pos);
            ba.writeInt(equiptPos);
            SendMsg(ba);
        }

        public void DestoryItem(int position, int type_id)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_DESTORY_ITEM); ba.writeInt(position); ba.writeInt(type_id); SendMsg(ba);
        }

        public void ItemPositionExchange(int _from, int to)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_ITEM_POSITION_EXCHANGE); ba.writeInt(_from); ba.writeInt(to); SendMsg(ba);
        }

        public void ListGuild(int flags)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_LIST_GUILD);
            ba.writeInt(flags);
            SendMsg(ba);
        }

        public void SetGuildInfo(string guild_name, string desp, string notice)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_SET_GUILD_INFO);
            writeString(ba, guild_name); writeString(ba, desp); writeString(ba, notice); SendMsg(ba);
        }

        public void ChangeGuildSet(string guild_name, uint opera)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_CHANGE_GUILD_SET);
            // The operation value is written unsigned after the zero-terminated guild name.
            writeString(ba, guild_name); ba.writeUnsignedInt(opera); SendMsg(ba);
        }

        /// <summary>
        /// Timer handler that sends a ping each time the timer fires and records the send time in
        /// mPingTick. Each tick adds one to mPingWatchDog. On the tick where it passes 30, that is
        /// the 31st tick with no reset, a disconnect is reported and pingTimer is stopped. The ping
        /// packet is still sent on that same tick.
        /// </summary>
        public void Ping(object source, ElapsedEventArgs e)
        {
            mPingTick = getcurtime();
            mPingWatchDog++;
            if (mPingWatchDog > 30)
            {
                InterClientEvent.Call_NOTIFY_DISCONNECT("Ping");
                pingTimer.Stop();
            }

            ByteArray ba = BuildBA((int)MessageType.CM_PING);
            SendMsg(ba);
        }

        public void GetGuildInfo(string guild_name, int flags)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_GET_GUILD_INFO);
            writeString(ba, guild_name);
            ba.writeInt(flags);
            SendMsg(ba);
        }

        public void FriendChange(string name, int title)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_FRIEND_CHANGE);
            writeString(ba, name);
            ba.writeInt(title);
            SendMsg(ba);
        }

        public void FriendFresh()
        {
            ByteArray ba = BuildBA((int)MessageType.CM_FRIEND_FRESH);
            SendMsg(ba);
        }

        public void JoinGuild(string guild_name, int flags)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_JOIN_GUILD);
            writeString(ba, guild_name);
            ba.writeInt(flags);
            SendMsg(ba);
        }

        public void CreateGuild(string guild_name, int flags)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_CREATE_GUILD);
            writeString(ba, guild_name);
            ba.writeInt(flags);
            SendMsg(ba);
        }

        public void ServerScript(string param)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_SERVER_SCRIPT);
            writeString(ba, param);
            SendMsg(ba);
        }

        public void ListGuildMember(string guild_name, int list_type)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_LIST_GUILD_MEMBER);
            writeString(ba, guild_name);
            ba.writeInt(list_type);
            SendMsg(ba);
        }

        public void ChangeGuildMemberTitle(string guild_name, string nick_name, int dir)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_CHANGE_GUILD_MEMBER_TITLE);
            writeString(ba, guild_name);
            writeString(ba, nick_name);
            ba.writeInt(dir);
            SendMsg(ba);
        }

        public void UndressItem(int position)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_UNDRESS_ITEM);
            ba.writeInt(position);
            SendMsg(ba);
        }

        public void NPCSell(uint npc_id, int pos, int type_id)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_NPC_SELL);
            ba.writeUnsignedInt(npc_id);
            ba.writeInt(pos);
            ba.writeInt(type_id);
            SendMsg(ba);
        }

        /// <summary>
        /// After the npc id, the positions are written back to back with no count in front, so the
        /// number of positions follows only from the packet length. An empty array sends just the
        /// type and the npc id.
        /// </summary>
        public void BatchNpcSell(uint npc_id, int[] sellPos)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_BATCH_NPC_SELL);
            ba.writeUnsignedInt(npc_id);

            int length = sellPos.Length;
            for (int i = 0; i < length; i++)
            {
                ba.writeInt(sellPos[i]);
            }
            SendMsg(ba);
        }

        public void ExtractUpgradeStone(int posEquipt, int posProbItem, int autoBuyItemTypeId)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_EXTRACT_UPGRADE_STONE);

            ba.writeInt(posEquipt);
            ba.writeInt(posProbItem);
            ba.writeInt(autoBuyItemTypeId);

            SendMsg(ba);
        }

        public void GetSkillDesp(int iSkillID, int iLevel)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_GET_SKILL_DESP);

            ba.writeInt(iSkillID);
            ba.writeInt(iLevel);

            SendMsg(ba);
        }

        public void DropItem(int pos, int type_id)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_DROP_ITEM); ba.writeInt(pos); ba.writeInt(type_id); SendMsg(ba);
        }

        public void ChangeAttackMode(int attack_mode)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_CHANGE_ATTACK_MODE);
            ba.writeInt(attack_mode);
            SendMsg(ba);
        }

        /// <summary>
        /// cost defaults to 100 and is always written after type.
        /// </summary>
        public void Relive(int type, int cost = 100)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_RELIVE);
            ba.writeInt(type);
            ba.writeInt(cost);
            SendMsg(ba);
        }

        public void CreateGroup(int flags)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_CREATE_GROUP); ba.writeInt(flags); SendMsg(ba);
        }

        public void LeaveGroup()
        {
            ByteArray ba = BuildBA((int)MessageType.CM_LEAVE_GROUP); SendMsg(ba);
        }

        public void JoinGroup(int group_id)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_JOIN_GROUP); ba.writeInt(group_id); SendMsg(ba);
        }

        // vcoin
        public void FreshVcoin()
        {
            // Body-less packet with a literal message type number.
            ByteArray ba = BuildBA(13680); SendMsg(ba);
        }

        public void AgreeJoinGroup(string player_name)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_AGREE_JOIN_GROUP); writeString(ba, player_name); SendMsg(ba);
        }

        public void AgreeInviteGroup(string player_name, int group_id)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_AGREE_INVITE_GROUP); writeString(ba, player_name); ba.writeInt(group_id); SendMsg(ba);
        }

        public void GroupSetLeader(string player_name)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_GROUP_SET_LEADER); writeString(ba, player_name); SendMsg(ba);
        }

        /// <summary>
        /// All ten ints are always written in this fixed order. Any attribute that isn't passed is
        /// sent as 0.
        /// </summary>
        public void RebornAttributeChange(int type, int mDCReb = 0, int mMCReb = 0, int mSCReb = 0, int mACReb = 0, int mMACReb = 0,
            int mAccuracyReb = 0, int mDodgeReb = 0, int mHPReb = 0, int mMPReb = 0)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_REBORN_ATTRIBUTE);
            ba.writeInt(type);
            ba.writeInt(mDCReb);
            ba.writeInt(mMCReb);
            ba.writeInt(mSCReb);
            ba.writeInt(mACReb);
            ba.writeInt(mMACReb);
            ba.writeInt(mAccuracyReb);
            ba.writeInt(mDodgeReb);
            ba.writeInt(mHPReb);
            ba.writeInt(mMPReb);
            SendMsg(ba);
        }

        public void RebornUpdate(int type, int times)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_REBORN_UPDATE);
            ba.writeInt(type);
            ba.writeInt(times);
            SendMsg(ba);
        }

        /// <summary>
        /// getNum defaults to 0 and is always written.
        /// </summary>
        public void GetFromTreasuresDepot(int getNum = 0)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_GET_FROM_TREASURES_DEPOT);
            ba.writeInt(getNum);
            SendMsg(ba);
        }

        public void RecoverEquipmentFromTreasuresDepot()
        {
            ByteArray ba = BuildBA((int)MessageType.CM_RECOVER_TREASURES_EQUIPMENT);
            SendMsg(ba);
        }

        public void ReqToDraw(int type1, int type2, int type3)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_VIP_DRAW);
            ba.writeInt(type1);
            ba.writeInt(type2);
            ba.writeInt(type3);
            SendMsg(ba);
        }

        public void ReqToBuyVip(int type)
        {
            ByteArray ba = BuildBA((int)MessageType.CM_BUY_VIP);
            ba.writeInt(type);
            SendMsg(ba);
        }

        public void BeautyOverReqest(int type)
        {
            // Uses a literal message type number with a single int body.
            ByteArray ba = BuildBA(16302);
            ba.writeInt(type);
            SendMsg(ba);
        }

        /// <summary>
        /// Static, so callers can start a packet without a client instance. It fixes little-endian
        /// order and writes the type as a 2-byte short, which every method that calls this
        /// inherits. For example, BuildBA(5) gives the bytes 05 00.
        /// </summary>
        public static ByteArray BuildBA(int msgtype)
        {
            ByteArray ba = new ByteArray();
            ba.endian = Endian.LITTLE_ENDIAN;
            ba.writeShort(msgtype);
            return ba;
        }

        /// <summary>
        /// Holds sendMutex for the whole encode-and-start step, so packets from different threads
        /// aren't interleaved. When the socket is null or not connected, the packet is discarded
        /// and no disconnect is reported.
        /// </summary>
        private void SendMsg(ByteArray ba)
        {
            sendMutex.WaitOne();
            try
            {
                if (mSock == null || (!mSock.Connected))
                {
                    sendMutex.ReleaseMutex();
                    return;
                }

                // InterFrame.EncodeRequest turns the built ByteArray into the framed bytes that go
                // on the wire.
                byte[] bytes_to_send = InterFrame.EncodeRequest(ba);

                // BeginSend only starts an asynchronous send. Completion is handled by
                // sendCallback, so the mutex guards ordering of the sends being started, not their
                // completion.
                mSock.BeginSend(bytes_to_send, 0, bytes_to_send.Length, SocketFlags.None, sendCallback, mSock);
            }
            catch
            {
                // Any exception while encoding or starting the send is reported as a disconnect
                // tagged "SendMsg", and the ping timer is stopped.
                InterClientEvent.Call_NOTIFY_DISCONNECT("SendMsg");
                pingTimer.Stop();
            }

            sendMutex.ReleaseMutex();
        }

        /// <summary>
        /// Strings go out as their UTF-8 bytes followed by a single zero byte. readString reads
        /// this same layout back.
        /// </summary>
        private void writeString(ByteArray ba, string str)
        {
            ba.writeMultiByte(str, "utf-8");
            ba.writeByte(0);
        }

        /// <summary>
        /// Reads bytes up to the first zero byte, or at most 8192 bytes, and decodes them as UTF-8.
        /// The zero byte is consumed but not kept. If the first byte is zero, the result is "".
        /// Text longer than 8192 bytes is cut there, and its remaining bytes stay unread in ba.
        /// </summary>
        internal static string readString(ByteArray ba)
        {
            ByteArray tmp_ba = new ByteArray();
            int ch;

            int len = 0;

            for (int i = 0; i < 8192; i++)
            {
                ch = ba.readByte();

                if (ch == 0)
                    break;
                tmp_ba.writeByte(ch);
                len++;
            }

            // The copy is rewound so readMultiByte starts from its first byte.
            tmp_ba.position = 0;

            if (len <= 0)
                return "";

            return tmp_ba.readMultiByte(len, "utf-8");

        }

        /// <summary>
        /// Receive loop run while threadRecflag is true. It waits up to 20 ms (Poll takes
        /// microseconds) for data, then pulls complete frames. mMsgLengthReaded and mMsgLength keep
        /// header state across passes, so a body that arrives after its header is picked up on a
        /// later pass.
        /// </summary>
        private void processRecv()
        {
            ByteArray ba = new ByteArray();
            ba.endian = Endian.LITTLE_ENDIAN;

            while (threadRecflag)
            {
                try
                {
                    byte[] bytes_read = new byte[0];
                    if (mSock != null && mSock.Poll(20000, SelectMode.SelectRead))
                    {
                        // readable with nothing to read: the server closed the connection
                        if (mSock.Available == 0)
                            throw new SocketException((int)SocketError.ConnectionReset);
                        mSock.Receive(bytes_read);
                        // The loop goes on while more than HEAD_Length bytes wait, or while a
                        // header has been read and its body is still pending.
                        while (mSock != null && (mSock.Available > HEAD_Length || mMsgLengthReaded))
                        {
                            if (!mMsgLengthReaded)
                            {
                                // The header is read as 4 bytes. InterFrame.DecodeHead gives the
                                // full frame length, header included.
                                byte[] headBuffer = readByteBySocket(mSock, 4);
                                int len = InterFrame.DecodeHead(headBuffer);

                                if (len != 0)
                                {
                                    // For example, if DecodeHead returns 20, the body to wait for
                                    // is 20 minus HEAD_Length bytes.
                                    mMsgLength = len - HEAD_Length;
                                    mMsgLengthReaded = true;
                                }
                                else
                                {
                                    // A header that decodes to 0 makes every byte now waiting be
                                    // read raw into mMsg, and the inner loop ends without parsing
                                    // it.
                                    byte[] buf2 = new byte[mSock.Available];
                                    mSock.Receive(buf2, 0, mSock.Available, SocketFlags.None);
                                    mMsg = (ByteArray)(buf2);
                                    break;
                                }
                            }
                            // The body is read only once all of it has arrived. Otherwise the
                            // inner loop breaks and the header state waits for the next poll.
                            if (mMsgLengthReaded && mSock.Available >= mMsgLength)
                            {
                                byte[] packetBytes = readByteBySocket(mSock, mMsgLength);
                                // The body is decoded into mMsg, and ParseMsg works on mMsg from
                                // position 0.
                                InterFrame.DecodeReplyBody(packetBytes, mMsg);

                                mMsg.position = 0;
                                // More than one reply can sit in one body. While more than 2 bytes
                                // remain after ParseMsg, the next short is read, and parsing goes
                                // on only if it equals 0x303. Any other value ends the loop and
                                // drops the rest of the body.
                                while (mMsg.length - mMsg.position > 2)
                                {
                                    ParseMsg();
                                    if (mMsg == null)
                                        break;
                                    short msgType = (short)mMsg.readShort();
                                    if (msgType != 0x303)
                                        break;
                                }
                                // The header state is reset so the next pass reads a fresh header.
                                mMsgLengthReaded = false;
                                mMsgLength = 0;
                            }
                            else
                            {
                                break;
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including the ConnectionReset raised above, is logged and
                    // reported as a disconnect, and pinging stops. The thread then idles until
                    // threadRecflag is cleared and exits, so it never retries the socket itself.
                    InterClientEvent.debug(ex);
                    InterClientEvent.Call_NOTIFY_DISCONNECT("processRecv");
                    pingTimer.Stop();
                    while (threadRecflag)
                        System.Threading.Thread.Sleep(500);
                    break;
                }
            }
        }

        /// <summary>
        /// Holds the mDelayMsg lock while the list is scanned and changed, so other code that locks
        /// mDelayMsg can't add to or remove from it during the scan.
        /// </summary>
        private void processDelayTimerSafe(object source, ElapsedEventArgs e)
        {
            System.Threading.Monitor.Enter(mDelayMsg);
            try
            {
                processDelayTimer(source, e);
            }
            finally
            {
                System.Threading.Monitor.Exit(mDelayMsg);
            }
        }

        /// <summary>
        /// Processes every queued entry whose "tttime" is earlier than now and removes it. Later
        /// entries stay queued. The index goes up only when an entry is kept, because RemoveRange
        /// moves the next entry into slot i.
        /// </summary>
        private void processDelayTimer(object source, ElapsedEventArgs e)
        {
            uint curtime = getcurtime();
            bool process_in = true;
            for (int i = 0; i < mDelayMsg.Count; )
            {
                Dictionary<object, object> msg = (Dictionary<object, object>)(mDelayMsg[i]);
                // Entries are dictionaries keyed by strings such as "msgid", "srcid", "change" and
                // "newhp". A null entry is skipped and never removed.
                if (msg != null && (int)msg["tttime"] < curtime)
                {
                    process_in = true;
                    int msgtype = (int)msg["msgid"];

                    switch (msgtype)
                    {
                        case ((int)MessageType.SM_INJURY):
                            System.Threading.Monitor.Enter(mMap.mGhosts);
                            try
                            {
                                if (mMap.mGhosts.ContainsKey(msg["srcid"].ToString()))
                                {
                                    // For damage (negative change), the new hp is applied only if
                                    // it is lower than the ghost's current hp. Otherwise the
                                    // entry's "newhp" is rewritten from the current hp instead.
                                    // For example, with mHp 80, newhp 90 and change -15, the entry
                                    // reports 65 while the ghost stays at 80.
                                    if ((int)msg["change"] < 0)
                                    {
                                        if ((int)msg["newhp"] < mMap.mGhosts[msg["srcid"].ToString()].mHp)
                                        {
                                            mMap.mGhosts[msg["srcid"].ToString()].mHp = (int)msg["newhp"];
                                            // A ghost already flagged dead is held at 0 hp
                                            // whatever the entry says.
                                            if (mMap.mGhosts[msg["srcid"].ToString()].mDead != 0)
                                                mMap.mGhosts[msg["srcid"].ToString()].mHp = 0;
                                        }
                                        else
                                        {
                                            msg["newhp"] = mMap.mGhosts[msg["srcid"].ToString()].mHp + (int)msg["change"];
                                        }
                                    }
                                    else
                                    {
                                        // A zero or positive change sets hp directly to "newhp",
                                        // again with dead ghosts held at 0.
                                        mMap.mGhosts[msg["srcid"].ToString()].mHp = (int)msg["newhp"];
                                        if (mMap.mGhosts[msg["srcid"].ToString()].mDead != 0)
                                            mMap.mGhosts[msg["srcid"].ToString()].mHp = 0;
                                    }
                                }
                            }
                            finally
                            {
                                System.Threading.Monitor.Exit(mMap.mGhosts);
                            }
                            // Called outside the ghost lock, so sending the request doesn't hold
                            // mMap.mGhosts.
                            freshHPMP();
                            System.Threading.Monitor.Enter(mMap.mGhosts);
                            try
                            {
                                // Negative hp is clamped to 0 in a second locked step.
                                if (mMap.mGhosts.ContainsKey(msg["srcid"].ToString()))
                                {
                                    if (mMap.mGhosts[msg["srcid"].ToString()].mHp < 0)
                                        mMap.mGhosts[msg["srcid"].ToString()].mHp = 0;
                                }
                            }
                            finally
                            {
                                System.Threading.Monitor.Exit(mMap.mGhosts);
                            }

                            // process_in is set to true at the start of every due entry, so the
                            // injury event fires for every processed injury.
                            if (process_in)
                                InterClientEvent.Call_INJURY(msg);

                            break;
                        // The entry's "change" is set to the negative of the hp the ghost had, and
                        // the ghost is set to 0 hp and marked dead. For example, a ghost at 40 hp
                        // gives change -40. If the ghost isn't in the map, change stays 0 and the
                        // event still fires.
                        case ((int)MessageType.SM_DIE):
                            msg["change"] = 0;
                            System.Threading.Monitor.Enter(mMap.mGhosts);
                            try
                            {
                                if (mMap.mGhosts.ContainsKey(msg["srcid"].ToString()))
                                {
                                    msg["change"] = -mMap.mGhosts[msg["srcid"].ToString()].mHp;
                                    mMap.mGhosts[msg["srcid"].ToString()].mHp = 0;
                                    mMap.mGhosts[msg["srcid"].ToString()].mDead = 1;
                                }
                            }
                            finally
                            {
                                System.Threading.Monitor.Exit(mMap.mGhosts);
                            }
                            InterClientEvent.Call_DIE(msg);
                            break;
                        default:
                            break;
                    }
                    // Every due entry is removed once handled, including types with no case here,
                    // which are dropped without any effect.
                    mDelayMsg.RemoveRange(i, 1);
                }
                else
                {
                    i++;
                }
            }
        }
	}
}
