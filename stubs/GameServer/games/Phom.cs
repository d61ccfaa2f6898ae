// Part of the game server stand-in: phỏm (being written by helper "tienlen").
