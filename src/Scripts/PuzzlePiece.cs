/*
 * Puzzle piece pickup. Awake loads the sprite for its PuzzlePieceID from the asset bundle, and if
 * the piece is already saved it shows it as a dark half-transparent copy, stops its animator and
 * disables the component. Otherwise Start can play a configured starting animation, and finishing
 * collection grants achievements and records the piece.
 */
using UnityEngine;
using System.Collections.Generic;

public class PuzzlePiece : Collectible {
    
    /// <summary>
    /// Maps each piece to the number in its sprite name, e.g. Level3x2 loads "Art/puzzlepiece_5";
    /// an id missing here makes Awake throw.
    /// </summary>
    public static readonly Dictionary<PuzzlePieceID,int> pieceNumbers = new Dictionary<PuzzlePieceID, int>()
    {
        {PuzzlePieceID.Level1x1,1},
        {PuzzlePieceID.Level1x2,2},
        {PuzzlePieceID.Level2x1,3},
        {PuzzlePieceID.Level2x2,4},
        {PuzzlePieceID.Level3x2,5},
        {PuzzlePieceID.Level3x1,6},
        {PuzzlePieceID.Level4x2,7},
        {PuzzlePieceID.Level4x1,8},
        {PuzzlePieceID.Level5x2,9},
        {PuzzlePieceID.Level5x1,10},
        {PuzzlePieceID.Level6x2,11},
        {PuzzlePieceID.Level6x1,12},
        {PuzzlePieceID.Level7x2,13},
        {PuzzlePieceID.Level7x1,14},
    };
    
    public SpriteRenderer puzzleRenderer;
    
    public PuzzlePieceID id;
    
    public string initialState;
    
    protected override void Awake()
    {
        base.Awake();
        
        puzzleRenderer.sprite = Epic2AssetBundleManager.AssetBundleManager.Load<Sprite>("Art/puzzlepiece_" + pieceNumbers[id]);
        
        if (SaveGameManager.instance.saveData.collectedPuzzlePieces.Contains(id))
        {
            _animator.enabled = false;
            
            puzzleRenderer.material.color = new Color(0.0f,0.0f,0.0f,0.5f);
            
            puzzleRenderer.gameObject.SetActive(true);
            
            Show();
            
            enabled = false;
        }
    }
    
    protected override void Start()
    {
        base.Start();
        
        // Skipped for collected pieces, whose animator Awake switched off.
        if (!string.IsNullOrEmpty(initialState) && _animator.enabled)
        {
            _animator.Play(initialState);
        }
    }

    public override void OnCollectFinished()
    {
        base.OnCollectFinished();
        
        // Counted before CollectPuzzlePiece below, so 0 means this is the first piece.
        if (SaveGameManager.instance.saveData.collectedPuzzlePieces.Count == 0)
        {
            AchievementService.instance.EarnAchievement(GameAchievement.FirstPuzzlePiece,false);
            if (GameScreen.instance.firstPuzzlePopup)
            {
                GameScreen.instance.firstPuzzlePopup.Show();
            }
        }
        
        // Pieces listed as backtrack items also earn that achievement.
        if (Constants.backTrackPuzzlePieces.Contains(id))
        {
            AchievementService.instance.EarnAchievement(GameAchievement.BacktrackForItem,false);
        }
        
        SaveGameManager.instance.CollectPuzzlePiece(id);        
    }
    
    public void Show()
    {
        puzzleRenderer.enabled = true;
    }
    
    public void Hide()
    {
        puzzleRenderer.enabled = false;
    }
	
}
