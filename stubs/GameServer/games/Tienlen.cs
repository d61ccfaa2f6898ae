// Part of the game server stand-in: tiến lên and sâm (being written by helper "tienlen").
