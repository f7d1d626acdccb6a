/*
 * Lays out a row of FontCellItem tiles, one per letter of a word, and keeps the cells array in
 * on-screen slot order. Each frame Update finds the tile being dragged and disables the other
 * tiles' colliders. When the dragged tile comes within 50 units on x of another tile's slot,
 * replaceCells moves it to that index through adjacent swaps of base positions, so the other tiles
 * slide over. solveWord sorts the tiles into the word's order at once, and freezeAll and
 * unfreezeAll act on the tiles only when the row's own frozen flag changes.
 */
using UnityEngine;

public class FontCells : ObjBase {

	FontCellItem[]	cells;
	
	string	word = "ASS";
	
	private void SetEnable(bool enable, int indexExclude) {


		if(cells!=null)
		{
			for(int i  = 0; i < cells.Length; i++)
			{
				if(i!=indexExclude)
				{
					cells[i].gameObject.collider.enabled = enable;
				}
			}
		}
	}

	void	Update() {
		
		if(frozen==false && cells!=null) {
			
			int cellActive = -1;
			int cellNext = -1;
			float minDX = 50.0f;
			
			for(int i = 0; i < cells.Length; i++)
			{
				// If several tiles report dragging, the last index wins.
				if(cells[i].IsDrag())	cellActive = i;
			}
			
			if(cellActive>=0)
			{
				// Keeps other tiles from being grabbed while one is being dragged.
				SetEnable(false, cellActive);

				Vector3	localPosition = cells[cellActive].transform.localPosition;

				for(int i = 0; i < cells.Length; i++)
				{
					if(i!=cellActive)
					{
						FontCellItem cell = cells[i];
						// Compares against the other tile's slot, not its position while it
						// slides.
						Vector3	posI = cell.getBasePosition();
						
						if(cell.IsDrag())	posI = cell.transform.localPosition;
						
						float dx = Mathf.Abs(localPosition.x-posI.x);
						
						// minDX starts at 50, so only slots nearer than 50 units count, and the
						// nearest one wins.
						if(dx<minDX)	{
							
							cellNext = i;
							minDX = dx;
						}
					}
				}
			} else {
				SetEnable(true, -1);
			}
			
			if(cellActive>=0 && cellNext>=0 && cellActive!=cellNext)
			{
				replaceCells(cellActive, cellNext);
			}
		}
	}
	
	public void	switchCells(int n1, int n2, bool switchImmediately) {
		
		ObjectOscillator oscill = cells[n1].GetComponent<ObjectOscillator>();
		if(oscill!=null)	oscill.Stop();
		oscill = cells[n2].GetComponent<ObjectOscillator>();
		if(oscill!=null)	oscill.Stop();
		
		FontCellItem cell1 = cells[n1];
		FontCellItem cell2 = cells[n2];
		
		Vector3 temp1 = cell1.getBasePosition();
		Vector3 temp2 = cell2.getBasePosition();
		
		// setBasePosition starts the slide back for any tile that is not under the finger.
		cell1.setBasePosition(temp2);
		cell2.setBasePosition(temp1);

		if(switchImmediately) {
			
			cell1.transform.localPosition = temp2;
			cell2.transform.localPosition = temp1;
		}
		
		// Swapping the array entries keeps each index matching its slot.
		cells[n1] = cell2;
		cells[n2] = cell1;
	}

	public void	replaceCells(int n1, int n2) {
		
		if(n1<n2) {
			
			// Bubbles the tile at n1 to n2. For example, n1 = 0 and n2 = 3 swap 0-1, 1-2 and 2-3,
			// which moves that tile to slot 3 and tiles 1 to 3 one slot left.
			for(int i = n1; i < n2; i++) {
				switchCells(i, i+1, false);
			}
			
		} else {
			
			for(int i = n1; i > n2; i--) {
				
				switchCells(i, i-1, false);
			}
		}
	}

	public void	init(string hiddenWord) {

		word = hiddenWord;

		float dW = 110.0f;

		int n = word.Length;
		int w0 = 20;
		if(PUBLIC.isiPadScreen())	w0 = 100;
		// The pitch is at most 110 and shrinks so that n tiles fit the screen width minus a margin
		// of 20 pixels, or 100 on iPad screens.
		dW = Mathf.Min(dW, TouchObject.screenToWorldX(Screen.width-w0) / n);
		
		cells = new FontCellItem[n];
		
		for(int i = 0; i < n; i++) {
			
			GameObject go = Instantiate(Resources.Load("FONT-CELL"), 
				transform.position, transform.rotation) as GameObject;
			go.transform.parent = transform;
			cells[i] = go.AddComponent<FontCellItem>();
			
			go.AddComponent<SphereCollider>();
			// This sets the tile object's own scale, flattening it on z.
			go.collider.transform.localScale = new Vector3 (1.0f, 1.0f, 0.1f);
			
			// Centres the row on x = 0: n = 3 and dW = 110 give x positions of -110, 0 and 110.
			Vector3	pos = new Vector3(dW*i-dW*(n-1)/2, 0.0f, 0.0f);
			
			go.transform.localPosition = pos;
			
			// Set after the position, so the distance is zero and no slide starts.
			cells[i].setBasePosition(go.transform.localPosition);
		}
	}
	
	public void	lineCells() {
		
		for(int i = 0; i < cells.Length; i++)
		{
			Vector3 pBase = cells[i].getBasePosition();
			
			// Every tile has its slot from init, the centre one at zero too.
			cells[i].transform.localPosition = pBase;
		}
	}

	public void	setOK() {
		
		for(int i = 0; i < cells.Length; i++)
		{
			Vector3 pBase = cells[i].getBasePosition();
			
			cells[i].transform.localPosition = pBase;
			cells[i].setOK();
		}
	}

	public void	solveWord() {
		
		// Requires the tiles to hold exactly the letters of the word. For example, for the word
		// CAT with tiles TCA, i = 0 finds C at 1, giving CTA, and i = 1 then finds A at 2, giving
		// CAT.
		for(int i = 0; i < word.Length; i++) {
			
			char c = cells[i].getChar();
			
			if(word[i]!=c) {
				
				// Searching from i leaves letters already placed alone, so repeated letters are
				// handled in order.
				int j = getCharIndex(word[i], i);
				
				switchCells(i, j, true);
			}
		}
		lineCells();
		setOK();
	}

	private int	getCharIndex(char c, int indexMin){
		
		for(int i = indexMin; i < cells.Length; i++)
		{
			if(cells[i].getChar()==c)	return i;
		}
		
		return	-1;
	}

	public	string	getCurrWord() {

		string result = string.Empty;
	
		for(int i = 0; i < cells.Length; i++)
		{
			char	c = cells[i].getCurrChar();
			// Hidden letters are skipped, so the result is shorter than the word while any letter
			// is hidden.
			if(c!=' ')	result += c;
		}
		
		return	result;
	}

	public	string	getHiddenWord() {

		string result = string.Empty;
		
		for(int i = 0; i < cells.Length; i++)
		{
			char	c = cells[i].getChar();
			if(c!=' ')	result += c;
		}
		
		return	result;
	}

	public int getCellsCount() {

		int result = 0;

		if(cells!=null)	result = cells.Length;
		
		return	result;
	}
	
	public FontCellItem getFontCell(int n) {

		FontCellItem result = null;
		
		// An out-of-range n gives null.
		if(n>=0 && n<cells.Length)	result = cells[n];
		
		return	result;
	}
		
	public void	Activate() {
		
		unfreezeAll();
		
		if(cells!=null)	{
			foreach(FontCellItem sitem in cells) {
				
				sitem.setActive();
				sitem.unfreeze();
			}
		}
	}

	public void	Deactivate() {

		// Unfreezes the row itself first and then freezes only the tiles, so the row's Update
		// keeps running.
		unfreezeAll();
		
		if(cells!=null)	{
			foreach(FontCellItem sitem in cells) {
				
				sitem.setPassive();
				sitem.freeze();
			}
		}
	}

	public void	freezeAll() {

		if(frozen==false)
		{
			freeze();
			
			if(cells!=null)
			{
				for(int i = 0; i < cells.Length; i++)
				{
					cells[i].freeze();
				}
			}
		}
	}

	public void	unfreezeAll() {

		if(frozen==true)
		{
			unfreeze();
			
			if(cells!=null)
			{
				for(int i = 0; i < cells.Length; i++)
				{
					cells[i].unfreeze();
				}
			}
		}
	}
}
