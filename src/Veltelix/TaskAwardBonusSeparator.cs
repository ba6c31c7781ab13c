/*
 * Task list controls. A separator control goes between award bonuses, and an awards block inserts
 * it only between consecutive bonus blocks. A task block toggles its awards on click and scrolls
 * its list to show itself when expanded. A message block fills the refresh hint title and the
 * refresh item's name.
 */
using EZData;
using NguiWidget = NGUI.Meshing.NguiWidget;
using UnityEngine;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class TaskAwardBonusSeparator : DynamicControl
{
    public TaskAwardBonusSeparator() : base("Blocks/Task/TaskAwardBonusSeparator")
    {
    }
}

namespace Veltelix
{
    public class TaskAwardsBlock : global::TaskAwardsBlock
    {
        /// <summary>
        /// Stays true until the first bonus block is added, so separators go only between blocks.
        /// Example: three bonuses give bonus, separator, bonus, separator, bonus.
        /// </summary>
        private bool _isFirstBonusBlock = true;

        public TaskAwardsBlock(string taskId, List<PresentData> presents) : base(taskId, presents)
        {
        }

        protected override void AddAwardBonusBlock(PresentData data)
        {
            if (_isFirstBonusBlock)
                _isFirstBonusBlock = false;
            else
                AddChild<TaskAwardBonusSeparator>(new TaskAwardBonusSeparator());

            AddChild<TaskAwardBonusBlock>(new TaskAwardBonusBlock(data));
        }
    }

    public class TaskBlock : global::TaskBlock
    {
        public TaskBlock(TaskData task, Scroll scroll) : base(task, scroll)
        {
        }

        public virtual void ExpandClick()
        {
            IsExpanded = !IsExpanded;
            UpdateAwardsBlock();
            global::SoundManager.Instance.PlaySoundByName("click_base");

            // Collapsing needs no scrolling, so only an expansion goes on.
            if (!IsExpanded)
                return;

            // Scrolling waits one frame, until after UpdateAwardsBlock has changed the children.
            // The parent list is looked up inside the callback, and if none is found, nothing
            // scrolls.
            Helper.Wait1Frame(() =>
            {
                var list = FindParent<ListBox>();
                if (list == null)
                    return;

                list.ShowItem(IndexInParent);
            });
        }


        protected override void AddTaskAwardsBlock(ListBox list)
        {
            // Without a parent, no spacer or awards block is added, and _awardsBlock keeps its
            // earlier value.
            if (Parent != null)
            {
                AddChild<VBorderSpacingControl>(new VBorderSpacingControl(110));
                // The awards block is resolved from the IoC container with the task id and
                // presents, and it is added after a spacer of 110 with NextSibling as the position
                // argument.
                _awardsBlock = AddChild<TaskAwardsBlock>(IoCSetup.Resolve<TaskAwardsBlock>(_task.Id, _task.Presents.List), NextSibling);
            }
        }
    }

    public class TaskMessageBlock : global::TaskMessageBlock
    {
        private readonly Property<string> _privateItemNameTitleProperty = new Property<string>();

        public TaskMessageBlock(TaskClass taskClass, string text, string prefabName,
            bool simple, string buttonText, bool isVip = false) :
            base(taskClass, text, prefabName, simple, buttonText, isVip)
        {
        }

        public Property<string> ItemNameTitleProperty
        {
            get { return _privateItemNameTitleProperty; }
        }

        public string ItemNameTitle
        {
            get { return ItemNameTitleProperty.GetValue(); }
            set { ItemNameTitleProperty.SetValue(value); }
        }

        protected override void FillInfo()
        {
            // The hint title and the item name are separate bound fields; the name comes from the
            // item's language entry.
            InfoBlockTitle = Language.Tasks_Dialog.YouCanRefreshListOfAvailableTasksUsingItemN;
            ItemNameTitle = (string)Language.Items.Name[_dictionaryItem.Id];
        }
    }
}
