/*
 * Accumulates pages of board contents into one bindable list. Each content is turned into a data,
 * event or article board item by matching its structure id against ids read from the Boards
 * configuration. Add appends to the existing list, so it can be called for each later page; the
 * constructor only feeds in the first page.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Brarovo.Solrivik.Model
{
    public class BoardsDataPageItem : ObservableObject
    {
        public bool HasMoreItems { get; private set; }

        private ObservableCollection<BoardsItem> boardItems;
        public ObservableCollection<BoardsItem> BoardsItems
        {
            get => this.boardItems;
            set => this.SetProperty(ref this.boardItems, value);
        }

        public BoardsDataPageItem(ArticleContentPage boardsPageContent, int pageSize)
        {
            Add(boardsPageContent, pageSize);
        }

        public void Add(ArticleContentPage boardsPageContent, int pageSize)
        {
            // This is true only when the page held exactly pageSize items. For example, 10 of 10
            // gives true and 7 of 10 gives false. A null page or null content compares null with
            // an int and gives false.
            HasMoreItems = boardsPageContent?.Content?.Count() == pageSize;

            if (boardsPageContent == null)
            {
                return;
            }

            FillBoards(boardsPageContent.Content);
        }

        private void FillBoards(IEnumerable<ArticleContent> boards)
        {
            if (boards == null)
            {
                return;
            }

            // The list is created lazily on the first non-null page, so a null first page leaves
            // BoardsItems null.
            if (BoardsItems == null)
            {
                BoardsItems = new ObservableCollection<BoardsItem>();
            }

            // Contents with no Content are skipped, and so are those whose structure id matches no
            // configured id, since conversion returns null.
            foreach (ArticleContent item in boards.Where(f => f?.Content != null))
            {
                BoardsItem board = ConvertToBoardsItem(item);

                if (board != null)
                {
                    BoardsItems.Add(board);
                }
            }
        }

        private BoardsItem ConvertToBoardsItem(ArticleContent board)
        {
            BoardsItem boardItem = null;

            // The configuration is cast and looked up again for each comparison. The checks run in
            // the order data, event, article, and the first match wins.
            if (board.StructureId.Equals(((Dictionary<string, object>)ConfigurationFacade.Configuration.Boards)["dataStructureId"].ToString()))
            {
                boardItem = new BoardsDataItem(board);
            }
            else if (board.StructureId.Equals(((Dictionary<string, object>)ConfigurationFacade.Configuration.Boards)["eventStructureId"].ToString()))
            {
                boardItem = new BoardsEventItem(board);
            }
            else if (board.StructureId.Equals(((Dictionary<string, object>)ConfigurationFacade.Configuration.Boards)["articleStructureId"].ToString()))
            {
                boardItem = new BoardsArticleItem(board);
            }

            return boardItem;
        }
    }
}
