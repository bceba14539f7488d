/*
 * Finds a grid path with A*. GeneratePath seeds an open list with the start cell, then repeatedly
 * moves the lowest-F open node to the closed list and expands its neighbours, until the end cell
 * is taken or the open list empties. Both lists are singly linked through pNext, and the open one
 * is kept in ascending F order. Walkability and move cost both come from the caller's funcIsMoving
 * callback. SetRows must set the row stride before a search, since every cell is keyed by a flat
 * index, and after a success GetPath walks parent links back from the end node.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class GAStar
{
    /// <summary>
    /// One search node: nF = nG + nH, where nG is the cost from the start along pParent links and
    /// nH the Manhattan distance to the end.
    /// </summary>
    public class S_Node
    {
        public int nF;
        public int nG;
        public int nH;

        public int nX;
        public int nY;

        /// <summary>
        /// Flat cell key from _Coord2Num; both lists are searched by this key, not by coordinates.
        /// </summary>
        public int nIndex;
        /// <summary>
        /// Filled slots in pChild; a node is expanded only once, when it leaves the open list, so
        /// this stays within 4 or 8.
        /// </summary>
        public int nChildCnt;
        /// <summary>
        /// Next node in whichever list, open or closed, currently holds this node.
        /// </summary>
        public S_Node pNext;
        public S_Node pParent;
        public S_Node[] pChild;

        public S_Node()
        {
            nX = 0;
            nY = 0;
            nIndex = 0;
            nChildCnt = 0;
        }
    }

    public delegate bool funcIsMoving(int nX, int nY);
    private funcIsMoving m_funcIsMoving;

    private Stack<S_Node> m_stackNode = new Stack<S_Node>();
    public Stack<S_Node> stackNode { get { return m_stackNode; } }

    S_Node m_pOpen = null;
    S_Node m_pClose = null;
    S_Node m_pBest = null;
    int m_nRows = 0;
    int m_nEndIndex;
    bool m_IsDiagonal;

    Vector2 m_ptStartPos = Vector2.zero;
    Vector2 m_ptEndPos = Vector2.zero;

    public GAStar(funcIsMoving funcIsMoving)
    {
        m_funcIsMoving = funcIsMoving;
    }

    /// <summary>
    /// Returns true only when the end cell was taken off the open list; on failure m_pBest is
    /// cleared, so GetPath must only follow a true result.
    /// </summary>
    public bool GeneratePath(int nSx, int nSy, int nEx, int nEy)
    {
        _StepInitialize(nSx, nSy, nEx, nEy);

        int nStepResult = 0;
        // _Step returns 0 to continue, 1 on reaching the end and -1 when the open list is empty.
        while (0 == nStepResult)
            nStepResult = _Step();

        if (-1 == nStepResult || null == m_pBest)
        {
            m_pBest = null;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Pushes from the end back toward the start, so popping yields start-to-end order; the end
    /// cell is included, but the start node, having no parent, is left out.
    /// </summary>
    public Stack<Vector2> GetPath()
    {
        Stack<Vector2> stacks = new Stack<Vector2>();
        S_Node pUpward = m_pBest;

        while (null != pUpward.pParent)
        {
            stacks.Push(new Vector2(pUpward.nX, pUpward.nY));
            pUpward = pUpward.pParent;
        }
        
        return stacks;
    }

    public void Reset()
    {
        S_Node pTemp = null;

        if (null != m_pOpen)
        {
            while (null != m_pOpen)
            {
                pTemp = m_pOpen.pNext;
                m_pOpen = null;
                m_pOpen = pTemp;
            }
        }

        if (null != m_pClose)
        {
            while (null != m_pClose)
            {
                pTemp = m_pClose.pNext;
                m_pClose = null;
                m_pClose = pTemp;
            }
        }

        m_pBest = null;
    }

    /// <summary>
    /// nRow multiplies y in the flat index, so it must be at least the grid width or distinct cells
    /// share a key; IsDiagonal picks 8 or 4 neighbours.
    /// </summary>
    public void SetRows(int nRow, bool IsDiagonal)
    {
        m_nRows = nRow;
        m_IsDiagonal = IsDiagonal;
    }

    private void _StepInitialize(int nSx, int nSy, int nEx, int nEy)
    {
        Reset();

        m_ptStartPos.x = nSx;
        m_ptStartPos.y = nSy;
        m_ptEndPos.x = nEx;
        m_ptEndPos.y = nEy;

        m_nEndIndex = _Coord2Num(nEx, nEy);

        // start create node
        S_Node pNode = new S_Node();
        if (null != pNode)
        {
            pNode.nX = nSx;
            pNode.nY = nSy;
            pNode.nG = 0;
            // Manhattan distance, e.g. start (0,0) to end (3,4) gives nH 7 and nF 7.
            pNode.nH = Mathf.Abs(nEx - nSx) + Mathf.Abs(nEy - nSy);
            pNode.nF = pNode.nG + pNode.nH;
            pNode.nIndex = _Coord2Num(nSx, nSy);
            m_pOpen = pNode;
        }
    }

    /// <summary>
    /// Called when a closed node's nG has just dropped. It pushes the cheaper cost down to each
    /// descendant whose cost it lowers and re-parents it, using m_stackNode as a depth-first work
    /// stack until no child improves.
    /// </summary>
    private void _UpdateParents(S_Node pNode)
    {
        int nChildrenCnt = pNode.nChildCnt;
        S_Node pChild = null, pTemp;
        int nParentG = pNode.nG;

        for (int i = 0; i < nChildrenCnt; ++i)
        {
            pChild = pNode.pChild[i];

            // Only strictly cheaper paths re-parent, so equal costs keep the first parent found
            // and the propagation stops there.
            if (nParentG + _GetMoveCost(pChild) < pChild.nG)
            {
                pChild.nG = nParentG + _GetMoveCost(pChild);
                pChild.nF = pChild.nG + pChild.nH;
                pChild.pParent = pNode;

                m_stackNode.Push(pChild);
            }
        }

        while (0 < m_stackNode.Count)
        {
            pTemp = m_stackNode.Pop();
            nChildrenCnt = pTemp.nChildCnt;

            for (int i = 0; i < nChildrenCnt; ++i)
            {
                pChild = pTemp.pChild[i];

                if (pTemp.nG + _GetMoveCost(pChild) < pChild.nG)
                {
                    pChild.nG = pTemp.nG + _GetMoveCost(pChild);
                    pChild.nF = pChild.nG + pChild.nH;
                    pChild.pParent = pTemp;

                    m_stackNode.Push(pChild);
                }
            }
        }
    }

    private void _CreateChild(S_Node pParent)
    {
        // One scratch node is reused for every direction; _SetLinkChild copies its coordinates
        // into list nodes, so the scratch node itself is never linked.
        S_Node pNew = new S_Node();

        // Directions run clockwise from (0,1) through indices 0..7; a step of 2 keeps only the
        // even ones, the four axis moves.
        int nStep = (m_IsDiagonal ? 1 : 2);
        int nX = 0;
        int nY = 0;

        for (int i = 0; i < 8; i += nStep)
        {
            switch (i)
            {
                case 0: nX = 0; nY = 1; break;
                case 1: nX = 1; nY = 1; break;
                case 2: nX = 1; nY = 0; break;
                case 3: nX = 1; nY = -1; break;
                case 4: nX = 0; nY = -1; break;
                case 5: nX = -1; nY = -1; break;
                case 6: nX = -1; nY = 0; break;
                case 7: nX = -1; nY = 1; break;
            }

            pNew.nX = pParent.nX + nX;
            pNew.nY = pParent.nY + nY;

            // 이동 가능 검사

            // 종료 포지션도 무시
            if (m_ptEndPos.x != pNew.nX || m_ptEndPos.y != pNew.nY)
            {
                if (false == m_funcIsMoving(pNew.nX, pNew.nY))
                {
                    continue;
                }
            }

            _SetLinkChild(pParent, pNew);
        }
    }

    /// <summary>
    /// Links the neighbour at pTmp's cell to pParent in one of three ways. An open node is
    /// re-parented and re-sorted if the new path is cheaper, a closed node is re-parented and its
    /// descendants updated, and an unseen cell gets a new open node. The child is recorded in
    /// pParent.pChild in every case, so later cost drops can reach it.
    /// </summary>
    private void _SetLinkChild(S_Node pParent, S_Node pTmp)
    {
        int nX = pTmp.nX, nY = pTmp.nY;
        int nNum = _Coord2Num(nX, nY);
        // Cost through this parent, e.g. parent nG 3 plus a move cost of 2 gives 5.
        int nG = pParent.nG + _GetMoveCost(pTmp);

        S_Node pNode = new S_Node();
        if (null == pParent.pChild)
            pParent.pChild = new S_Node[m_IsDiagonal ? 8 : 4];

        if (null != (pNode = _CheckList(m_pOpen, nNum)))
        {
            pParent.pChild[pParent.nChildCnt++] = pNode;

            if (nG < pNode.nG)
            {
                pNode.pParent = pParent;
                pNode.nG = nG;
                pNode.nF = nG + pNode.nH;
                // Its F dropped, so it moves up to keep the open list sorted.
                _RemoveOpen(pNode);
                _Add2Open(pNode);
            }
        }
        else if (null != (pNode = _CheckList(m_pClose, nNum)))
        {
            pParent.pChild[pParent.nChildCnt++] = pNode;

            if (nG < pNode.nG)
            {
                pNode.pParent = pParent;
                pNode.nG = nG;
                pNode.nF = nG + pNode.nH;
                _UpdateParents(pNode);
            }
        }
        else
        {
            S_Node pNew = new S_Node();
            if (null != pNew)
            {
                pNew.nX = nX;
                pNew.nY = nY;
                pNew.pParent = pParent;
                pNew.nG = nG;
                pNew.nH = (int)Mathf.Abs(nX - m_ptEndPos.x) + (int)Mathf.Abs(nY - m_ptEndPos.y);
                pNew.nF = pNew.nG + pNew.nH;
                pNew.nIndex = _Coord2Num(nX, nY);

                _Add2Open(pNew);
                pParent.pChild[pParent.nChildCnt++] = pNew;
            }
        }
    }

    /// <summary>
    /// Linear scan along pNext for a matching flat index; null when absent.
    /// </summary>
    private S_Node _CheckList(S_Node pNode, int nNum)
    {
        while (null != pNode)
        {
            if (pNode.nIndex == nNum)
                return pNode;

            pNode = pNode.pNext;
        }
        return null;
    }

    /// <summary>
    /// Unlinks pNode, which must be in the open list.
    /// </summary>
    private void _RemoveOpen(S_Node pNode)
    {
        if (m_pOpen == pNode)
        {
            m_pOpen = pNode.pNext;
        }
        else
        {
            S_Node pBefore = m_pOpen;
            while (pBefore.pNext != pNode)
                pBefore = pBefore.pNext;
            pBefore.pNext = pNode.pNext;
        }
        pNode.pNext = null;
    }

    /// <summary>
    /// Inserts before the first node whose nF is not lower, keeping ascending order. Ties go ahead
    /// of older nodes with equal F, so the newest of them is expanded first; e.g. list F 5,7,9 plus
    /// a new 7 gives 5,7(new),7,9.
    /// </summary>
    private void _Add2Open(S_Node pAdd)
    {
        S_Node pCompare = m_pOpen;
        S_Node pBefore = null;

        if (null == m_pOpen)
        {
            m_pOpen = pAdd;
            m_pOpen.pNext = null;
            return;
        }

        while (null != pCompare)
        {
            if (pAdd.nF <= pCompare.nF)
            {
                if (null != pBefore)
                {
                    pBefore.pNext = pAdd;
                    pAdd.pNext = pCompare;
                }
                else
                {
                    S_Node pTemp = m_pOpen;
                    m_pOpen = pAdd;
                    m_pOpen.pNext = pTemp;
                }
                return;
            }
            else
            {
                pBefore = pCompare;
                pCompare = pCompare.pNext;
            }
        }

        // pAdd.pNext is already null here: new nodes start that way and _RemoveOpen clears it.
        pBefore.pNext = pAdd;
        return;
    }

    private int _Step()
    {
        if (null == (m_pBest = _GetBest()))
            return -1;

        if (m_nEndIndex == m_pBest.nIndex)
            return 1;

        _CreateChild(m_pBest);

        return 0;
    }

    /// <summary>
    /// Pops the open list's head, the lowest nF, onto the front of the closed list; nothing moves a
    /// closed node back to the open list.
    /// </summary>
    private S_Node _GetBest()
    {
        if (null == m_pOpen)
            return null;

        S_Node pBest = m_pOpen;
        S_Node pOldClose = m_pClose;

        m_pOpen = pBest.pNext;
        m_pClose = pBest;
        m_pClose.pNext = pOldClose;

        return pBest;
    }

    /// <summary>
    /// Row-major key, e.g. m_nRows 10 and cell (3,2) give 23.
    /// </summary>
    private int _Coord2Num(int nX, int nY)
    {
        return nY * m_nRows + nX;
    }

    /// <summary>
    /// Returns 2 when funcIsMoving accepts the cell and 1 when it rejects it; for a linked
    /// neighbour, rejection can only mean the end cell, as other rejected cells are skipped.
    /// </summary>
    private int _GetMoveCost(S_Node pNode)
    {
        int nExtraCost = m_funcIsMoving(pNode.nX, pNode.nY) ? 1 : 0;
        return nExtraCost + 1;
    }
}
