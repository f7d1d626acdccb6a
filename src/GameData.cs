using UnityEngine;

/**
 * данные,которые храняться для игры
 */
public class GameData  {

	/**
 * Количество собранных принцесс *
 */
	protected int pryncessCount; 

	/**
	 * звезды за раунд *
	 */
	protected int[] stars; 
	/**
	 * скорость прохождения раунда (в очках) *
	 */
	protected int[] times;
	
	public GameData ()
	{
	}
	/**
	* инициализируем максимальное количество раундов 
	*/
	public void init(int maxLevel) {
		// Index k holds round k+1; Add, getStars and getTime use 1-based rounds.
		stars = new int[maxLevel];
		times = new int[maxLevel];
	} 
	public void setPryncess(int count) {
		pryncessCount = count;
	}
	public void AddPryncess(int dPryncess) {
		// The count never drops below 0.
		pryncessCount = Mathf.Max(0, pryncessCount + dPryncess);
	}
	public int getPryncessCount() {
		return pryncessCount;
	}
	
	/**
	 * Сохраняем данные о раунде  
	 */
	public void  Add (int level, int newStars, int newTime) {
		// A value of 0 means no result yet, so the first result is stored as is. After that the
		// most stars and the lowest time are kept.
		if(stars[level-1] > 0) {
			stars[level-1] = Mathf.Max(stars[level-1], newStars);
		} else {
			stars[level-1] = newStars;
		} 
		if(times[level-1] > 0) {
			times[level-1] = Mathf.Min(times[level-1], newTime);
		} else {
			times[level-1] = newTime;
		}		
	}
	
	/**
	 * Получаем данные о раунде level (раунд на котором играет игрок) 
	 */
	public int getStars (int level) {
		int result = -1;
		// Rounds outside 1..Length return -1.
		if(level <= stars.Length && level>0) { 
			result = stars[level-1];
		}
		return result;
	}
	/**
	 * Получаем данные о раунде level (раунд на котором играет игрок) 
	 */
	public int getTime (int level) {
		int result = -1;
		if(level <= times.Length && level>0) {
			result = times[level-1];
		}
		return result;
	}
	
	/**
	 * вспомогательная функция преобразующая обобщенные данные GameData в последовательность байтов. Функция в паре с byteArrayToData(byte[] array) 
	 */
	public byte[] getByteArray() {
		int ixLength = stars.Length; // == times.Length
		// Layout: 4 bytes for the princess count, then 5 bytes per round: a star byte and a
		// big-endian time. For example, 3 rounds take 19 bytes.
		byte[] bytes = new byte[5*(ixLength) + 4];
		byte[] countBytes = IntToByteArray(pryncessCount);
		for(int i=0; i < 4; i++) {
			bytes[i] = countBytes[i];
		}
		for(int i=0; i < ixLength; i++) {
 			int startIx = i*5 + 4;
			// Stars are cut to one byte, so values above 255 wrap around.
			bytes[startIx] = (byte)(stars[i]); 
			byte[] timeBytes = IntToByteArray(times[i]);
			for(int j =0; j < 4; j++) {
				bytes[startIx+1+j] = timeBytes[j];
 			}			
		} 
		return bytes;
	}
	/**
	 * вспомогательная функция. Используется для десериализации (получения обобщенных данных GameData из последовательности байтов).  
	 */
	public void byteArrayToData(byte[] array) { 
		// Any trailing bytes shorter than a full 5-byte record are ignored. The array must hold at
		// least 4 bytes for the count.
		int ixLength = (array.Length - 4)/5;
		stars = new int[ixLength];
		times = new int[ixLength];
		pryncessCount = ByteArrayToInt(array);
		for(int i=0; i < ixLength; i++) {
			int startIx = i*5 + 4;
			// A star byte is read unsigned, so 0..255.
			stars[i] = array[startIx];
			byte[] timeBytes = new byte[4];
			for(int j =0; j < 4; j++) {
				timeBytes[j] = array[startIx+1+j];
			}  
			times[i] = ByteArrayToInt(timeBytes);
		} 
	}
	
	private int ByteArrayToInt(byte[] b)  
	{  
        // Big-endian order, matching IntToByteArray; b[0] is shifted without a mask, so the sign
        // comes from the top byte.
        return ((b[0]<<24)+((b[1] & 0xff)<<16)+((b[2] & 0xff)<<8)+(b[3] & 0xff));  
	}  	
	
	private byte[] IntToByteArray(int v)  
	{  
        return new byte[]{(byte)(v>>24),(byte)(v>>16),(byte)(v>>8),(byte)v};  
	}  

	/**
	 * return string var 
	 */
	public override string ToString() {
		string strRez = "GameData: [pryncessCount="+pryncessCount;
		if(stars != null) {
			for(int i=0; i < stars.Length; i++) {
				strRez += "{"+stars[i]+","+times[i]+"}";
			}
		}
		strRez += "]";
		return strRez;
	}
}
