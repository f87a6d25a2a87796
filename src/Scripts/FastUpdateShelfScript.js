// Adds a shelf box and a button to each book row of the seller's list; the button sends the row's
// Nadir code and the typed shelf to the program.
document.querySelectorAll('ul.order-list.mylist.clear li').forEach(function (row, index) {
    var cell = row.querySelector('div.col-md-2.text-left');
    if (index === 0 || !cell || cell.querySelector('.fast-update')) return;
    var code = cell.childNodes[0].textContent.trim();
    var shelf = document.createElement('input');
    shelf.className = 'fast-update';
    shelf.placeholder = 'Raf';
    var button = document.createElement('button');
    button.textContent = 'Rafı Kaydet';
    button.onclick = function (e) {
        e.preventDefault();
        CefSharp.PostMessage(['ButtonFastUpdateShelf_Clicked', code, shelf.value.trim()]);
    };
    cell.appendChild(shelf);
    cell.appendChild(button);
});
